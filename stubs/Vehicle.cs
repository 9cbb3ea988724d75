// Stand-in for the vehicle physics asset: the scripts the game touches, without driving physics.
using UnityEngine;

public class MobileInputGet : MonoBehaviour
{
    public bool useAccelerometer;
    public GameObject driver;
    public Vector3 accelInput;

    public void ShowDriver(bool show)
    {
        driver.SetActive(show);
    }

    public void ResetAccelerometerInput()
    {
        accelInput = Vector3.zero;
    }
}

public class CameraControl : MonoBehaviour
{
    public Transform target;

    public void SetTarget(Transform t)
    {
        target = t;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}

public class BasicCameraInput : MonoBehaviour
{
    public bool lookBack;

    public void SetLookRotation(bool back)
    {
        lookBack = back;
    }
}

public class FollowAI : MonoBehaviour
{
    public Transform target;
}

public class StuntDetect : MonoBehaviour
{
    public float score;

    public void ResetScore()
    {
        score = 0;
    }
}

public class FlipControl : MonoBehaviour
{
    public bool rcFlip;

    public void EnabeRC(bool on)
    {
        rcFlip = on;
    }
}

public class VehicleAssist : MonoBehaviour { }

public class VehicleBalance : MonoBehaviour { }

public class GasMotor : MonoBehaviour
{
    public bool canBoost;
}

public class VehicleParent : MonoBehaviour
{
    public int id;
}
