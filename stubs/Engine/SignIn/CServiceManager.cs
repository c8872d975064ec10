// Stand-in for the sign-in service behind CServiceManager (Google sign-in). No sign-in service can
// be had here: Initialize reports failure, there is never a signed-in id, and signing out only
// logs.
using System;
using UnityEngine;

public class CServiceManager : MonoBehaviour
{
    public void Initialize(Action<bool> callback)
    {
        Debug.Log("sign-in: no sign-in service here");
        callback(false);
    }

    public bool GoogleLoginID(out string id)
    {
        id = string.Empty;
        return false;
    }

    public void SingOut()
    {
        Debug.Log("sign-in: signed out");
    }
}
