// Stand-in for the Amplitude analytics plug-in, with only the members that the game's scripts
// call. Nothing is sent: while logging is on, each event is one console line.
using UnityEngine;

public class Amplitude
{
    private static Amplitude instance;

    public bool logging;

    public static Amplitude Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Amplitude();
            }
            return instance;
        }
    }

    public void init(string apiKey)
    {
    }

    public void logEvent(string eventName)
    {
        if (logging)
        {
            Debug.Log("Amplitude: " + eventName);
        }
    }

    public void logRevenue(string productId, int quantity, double price)
    {
        if (logging)
        {
            Debug.Log("Amplitude: revenue " + productId + " x" + quantity + " at " + price);
        }
    }
}
