using UnityEngine;

public class Shooter : MonoBehaviour
{
    public GunId CurrentGun;
}
