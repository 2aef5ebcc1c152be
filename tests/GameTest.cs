using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh game, with the other scenes' flags cleared.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.NewGame();
        ChooseTeamMy2.teamToModeSelection = ChooseTeamMy2.playerToTimeSelection = StadiumController.stadiumToScene = false;
    }

    protected static int Asked(string call) => AndroidJavaObject.Calls.Count(c => c == call);

    protected static ADManager StartAds(ADManager.gnhw area = ADManager.gnhw.EN)
    {
        var ads = Scenes.AdManager(area);
        Engine.Frame(0.5f);
        return ads;
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
}
