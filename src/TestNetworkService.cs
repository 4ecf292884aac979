/*
 * Unity component with a NetworkService field and empty Start and Update.
 */
using UnityEngine;
using Modules.App.Services.Network;

public class TestNetworkService : MonoBehaviour
{
    NetworkService _networkService;
    void Start()
    {
    }

    void Update()
    {
        
    }
}
