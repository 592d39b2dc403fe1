/*
 * Mirrors this object's enabling and disabling onto Proxy, each direction switchable by its own
 * flag.
 */
using UnityEngine;
public class ObjectProxy : MonoBehaviour
{
    public GameObject Proxy;
    public bool Proxy_Enabling = true;
    public bool Proxy_Disabling = true;

    void OnEnable()
    {
        if (Proxy_Enabling && Proxy)
            Proxy.SetActive(true);
    }

    void OnDisable()
    {
        if (Proxy_Disabling && Proxy)
            Proxy.SetActive(false);
    }

}
