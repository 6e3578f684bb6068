/*
 * Builds a tree of render-queue controllers over UI panels, textures and effects, and gives that
 * tree consecutive queue numbers. Init prepares the child list and, for effects, collects the
 * material of every renderer below. Arrange then walks the tree depth first, adds each node's
 * depth to a running counter, and writes the counter to the panel's startingRenderQueue or to the
 * effect materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenderQCtrl : MonoBehaviour
{
    public RQCType rqcType;
    public List<RenderQCtrl> childs;
    public int depth;
    public bool ignore;

    List<Material> matList;

    public void Init()
    {
        if (childs == null)
            childs = new List<RenderQCtrl>();
        if (rqcType == RQCType.Effect)
        {
            matList = new List<Material>();
            GetMaterial(transform);
        }
    }

    public void AddChild(RenderQCtrl rq)
    {
        if (!childs.Contains(rq))
            childs.Add(rq);
    }

    public void Arrange(ref int queueId)
    {
        ArrangeIn(this, ref queueId);
    }

    void ArrangeIn(RenderQCtrl target, ref int queueId)
    {
        // queueId is passed by ref and only grows by depth, so each node builds on the previous
        // node's number. Starting at 3000 with depths 0, 2 and 1 in visit order gives 3000, 3002
        // and 3003.
        queueId = queueId + target.depth;
        // Nodes of any other type only advance the counter.
        switch (target.rqcType)
        {
            case RQCType.UIPanel:
                UIPanel up = target.GetComponent<UIPanel>();
                up.startingRenderQueue = queueId;
                break;
            case RQCType.Effect:
                target.ResetMatRQ(queueId);
                break;
        }
        foreach (RenderQCtrl item in target.childs)
            ArrangeIn(item, ref queueId);
    }

    public void ResetMatRQ(int queueId)
    {
        if (matList != null)
            foreach (Material item in matList)
                item.renderQueue = queueId;
    }

    public void ReGetChilds()
    {
        childs = new List<RenderQCtrl>();
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            ReGetChildsIn(transform.GetChild(i));
        }
    }

    void ReGetChildsIn(Transform target)
    {
        RenderQCtrl rq = target.GetComponent<RenderQCtrl>();
        // Only the nearest controllers count: the search stops descending at an object that has
        // one, so deeper controllers stay under that child.
        if (rq != null)
            childs.Add(rq);
        else
        {
            int count = target.childCount;
            for (int i = 0; i < count; i++)
                ReGetChildsIn(target.GetChild(i));
        }
    }

    void GetMaterial(Transform target)
    {
        // Renderer.material gives each renderer its own material instance, so a later queue change
        // leaves the shared asset alone.
        if(target.GetComponent<Renderer>() != null)
            matList.Add(target.GetComponent<Renderer>().material);

        int count = target.childCount;
        for (int i = 0; i < count; i++)
            GetMaterial(target.GetChild(i));
    }
}
