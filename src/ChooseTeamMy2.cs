using UnityEngine;

/// <summary>
/// Team choice. The scene that sets these flags is not part of this project; the main menu and the
/// gameplay scene read them.
/// </summary>
public class ChooseTeamMy2 : MonoBehaviour
{
    public static bool teamToModeSelection;
    public static bool playerToTimeSelection;
}
