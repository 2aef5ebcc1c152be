using UnityEngine;

/// <summary>
/// Stadium choice. Its scene is not part of this project; the main menu reads the flag.
/// </summary>
public class StadiumController : MonoBehaviour
{
    public static bool stadiumToScene;
}
