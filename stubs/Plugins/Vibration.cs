// Stand-in of the Vibration plug-in: the device would vibrate; here nothing happens.
public static class Vibration
{
    public static void Vibrate(long milliseconds) { }
}
