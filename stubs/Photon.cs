// Stand-in for Photon PUN classic in offline mode, as there is no game server here: every view is the own
// player's unless the host says otherwise; RPCs to All run here at once, to Others not here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public class PunRPC : System.Attribute { }

public enum PhotonTargets { All, Others }

public struct PhotonMessageInfo { }

public class PhotonPlayer { public string NickName; }

public class PhotonView : Component
{
    public bool isMine = true;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target != PhotonTargets.All) return;
        foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            if (behaviour.Method(methodName)?.IsDefined(typeof(PunRPC), false) == true) behaviour.Call(methodName, parameters);
    }
}

public class PhotonStream
{
    Queue<object> data = new Queue<object>();
    public bool isWriting;
    public PhotonStream(bool write) { isWriting = write; }
    public void SendNext(object obj) => data.Enqueue(obj);
    public object ReceiveNext() => data.Dequeue();
}

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer();
    public static bool inRoom = true;
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) => (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
    public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);
    public static void LeaveRoom() => inRoom = false;
    /// <summary>
    /// Unlike PUN, disconnecting here leaves inRoom unchanged.
    /// </summary>
    public static void Disconnect() { foreach (MonoBehaviour behaviour in Engine.Behaviours()) behaviour.Call("OnDisconnectedFromPhoton"); }
}
