public static class MyPlayerPrefs
{
    public const string GarageCar = "GarageCar";
    public const string Quality = "Quality";
    public const string Resolution = "Resolution";
    public const string Sensitivity = "Sensitivity";
    public const string Shadow = "Shadow";
    public const string FPS = "FPS";
    public const string Money = "Money";
    public const string Gun = "Gun";
    public const string AdFree = "AdFree";
}
