/*
 * Base component for a networked object: it holds the owner, linked show object, removal policy
 * and identifier, all set once by Init, plus a virtual HandleDestroy that SyncManager calls when
 * autoDelete is false.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class SyncObject : MonoBehaviour 
{
	public NetworkPlayer owner {
		get; protected set;
	}
	public ShowObject showObject {
		get; protected set;
	}
	public bool autoDelete {
		get; protected set;
	}
	public int identifer {
		get; private set;
	}
	public bool isOwn {
		get { return Network.player == owner; }
	}

	private bool bInit = false;
	public void Init(NetworkPlayer owner, ShowObject showObject, bool autoDelete, int identifer)
	{
		// Only the first Init call takes effect; later calls keep the original values.
		if (!bInit) {
			bInit = true;
			this.owner = owner;
			this.showObject = showObject;
			this.autoDelete = autoDelete;
            this.identifer = identifer;
		}
	}

    public virtual void HandleDestroy()
    {
       
    }
}
