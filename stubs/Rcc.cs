// Stand-in for the car controller package (RCC_*): the settings, the car's script, the camera, the character
// that gets into its car, the car's exit script and the dashboard; no driving physics.
using UnityEngine;

public class RCC_Settings
{
    public static RCC_Settings Instance { get; } = new RCC_Settings();
    public bool autoReset;
}

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_Camera : MonoBehaviour
{
    public static RCC_Camera obj;
    public Transform playerCar;
    public float TPSHeight, TPSDistance;

    void Awake() => obj = this;

    public void SetPlayerCar(GameObject car) => playerCar = car.transform;
}

public class RCC_EnterExitPlayer : MonoBehaviour
{
    public static RCC_EnterExitPlayer inst;
    public GameObject vehicle;

    void Awake() => inst = this;

    /// <summary>The character gets into its car, which becomes the camera's car.</summary>
    public void StartDrivePress()
    {
        gameObject.SetActive(false);
        if (RCC_Camera.obj) RCC_Camera.obj.SetPlayerCar(vehicle);
        Debug.Log("rcc the character gets into " + vehicle.name);
    }
}

public class RCC_EnterExitCar : MonoBehaviour
{
    public static RCC_EnterExitCar obj;

    void Awake() => obj = this;

    // The game's scripts never reach this (Explosion.callcomplete is not called); it does nothing here.
    public void Complete() { }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 carController;
}
