/*
 * Asks an Android Java plugin whether music is playing, freeing the class handle afterwards.
 */
using UnityEngine;

public class PlayerMusic: MonoBehaviour {
    public static bool IsMusicActive()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.mivefen.ismusicactive.UnityPlugin"))
        {
            return jc.CallStatic<bool>("isMusicActive");
        }
    }
}
