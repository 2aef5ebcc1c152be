using UnityEngine;

/// <summary>
/// Holds the dialog boxes: 0 pause, 1 level complete, 2 level failed, 3 game complete, 4 career, 5 exit.
/// </summary>
public class menuManager1 : MonoBehaviour
{
    public GameObject[] dialogBoxes;

    public void LoadDialogBox(int index)
    {
        dialogBoxes[index].SetActive(true);
    }

    public void UnLoadDialogBox(int index)
    {
        dialogBoxes[index].SetActive(false);
    }
}
