using UnityEngine;

public class UserRegistration : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Login()
    {
        
    }

    void Register()
    {
        
    }
}
