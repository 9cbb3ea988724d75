public enum WeaponType { Hand, Pistol, Rifle, Grenade }
