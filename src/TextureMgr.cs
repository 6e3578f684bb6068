/*
 * Texture cache that loads from the project data folder or the load path, and shows a loading mask
 * around each batch.
 */
using UnityEngine;

public class TextureMgr : ResourceMgr<Texture, TextureMgr>
{
    void Start()
    {
        SetUncompressedURL(ProjFileManager.Instance.pdPath + "/");
        SetCompressedURL(Paths.loadPath);
        this.onStart = () => { GameUIControl.Instance.ShowLoadMask(true); };
        this.onEnd = () => { GameUIControl.Instance.ShowLoadMask(false); };
    }
}
