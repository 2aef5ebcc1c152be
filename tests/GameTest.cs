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

    protected static void Run(float seconds, float step = 0.5f)
    {
        for (float t = 0; t < seconds; t += step) Engine.Frame(step);
    }

    protected static int Asked(string call) => AndroidJavaObject.Calls.Count(c => c == call);

    protected static ADManager StartAds(ADManager.gnhw area = ADManager.gnhw.EN)
    {
        var ads = Scenes.AdManager(area);
        Engine.Frame(0.5f);
        return ads;
    }

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Scenes.Open();
    }

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
}
