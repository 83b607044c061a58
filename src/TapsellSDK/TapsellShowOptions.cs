/*
 * Settings for showing an ad: one of five rotation codes, unlocked by default, plus three flags
 * that default to false.
 */
namespace TapsellSDK
{
    public class TapsellShowOptions
    {
        public static int ROTATION_LOCKED_PORTRAIT = 1;
        public static int ROTATION_LOCKED_LANDSCAPE = 2;
        public static int ROTATION_UNLOCKED = 3;
        public static int ROTATION_LOCKED_REVERSED_PORTRAIT = 4;
        public static int ROTATION_LOCKED_REVERSED_LANDSCAPE = 5;
        public int rotationMode = ROTATION_UNLOCKED;
        public bool showDialog;
        public bool immersiveMode;
        public bool backDisabled;
    }
}
