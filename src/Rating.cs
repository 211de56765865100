/*
 * Fills this object's Text once at Start with the player's best score, the last run and a rating
 * phrase, in English or Czech according to GameControl's en and cz flags. When the run is
 * finished, a new high score is stored on GameControl and reported to the Social leaderboard
 * before the text is built. Otherwise the text says that competing opens after the story is
 * beaten.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class Rating : MonoBehaviour
{

    private Text text;
    private GameControl gc;
    private string fraze = "\nEveryone can beat that!";

    private void Start()
    {
        text = GetComponent<Text>();
        gc = GameControl.control;
        // The Czech default replaces the English one. It stays when the best score is 5 or less,
        // since no tier below sets a phrase for that range.
        if (gc.cz)
        {
            fraze = "\nKazdy to dokaze";
        }

        if (gc.finished)
        {
            // bestCatch starts as the last run and becomes the stored best when the run did not beat
            // it, so the big number is always the best score.
            int bestCatch = gc.goldenGhostsNew;

            if (bestCatch > gc.highScore)
            {
                gc.highScore = bestCatch;
                // highScore is raised before the report and whatever the report's result, because
                // the callback ignores success.
                Social.ReportScore(bestCatch, "YOUR_LEADERBOARD_ID", (bool success) => { });
            }
            else
            {
                bestCatch = gc.highScore;
            }

            int goldenlast = gc.goldenGhostsNew;


            // The tiers use the best score, not the last run: a best of 12 with a last run of 3
            // gives the 'Impressive score' phrase.
            if (gc.highScore > 25)
            {
                fraze = "\nInsane top score";
                if (gc.cz)
                {
                    fraze = "\nNejlepsi skore";
                }
            }
            else if (gc.highScore > 15)
            {
                fraze = "\nWow almost the best";
                if (gc.cz)
                {
                    fraze = "\nSkoro nejlepsi";
                }
            }
            else if (gc.highScore > 10)
            {
                fraze = "\nImpressive score";
                if (gc.cz)
                {
                    fraze = "\nPekny skore";
                }
            }
            else if (gc.highScore > 5)
            {
                fraze = "\nYou can do better";
                if (gc.cz)
                {
                    fraze = "\nMas na vic";
                }
            }

            // en is checked first, and if neither flag is set the Text keeps its existing content.
            if (gc.en)
            {
                text.text =
                    "<color=#fff>Your best catch\n" + bestCatch + "</color><size=25>" + fraze + " - Last run " + goldenlast + "</size>";
            }
            else if (gc.cz)
            {
                text.text =
                    "<color=#fff>Tvuj ulovek\n" + bestCatch + "</color><size=25>" + fraze + " - Naposled " + goldenlast + "</size>";
            }
        }
        else
        {
            if (gc.en)
            {
            text.text = "<color=#fff>You can compete when\nyou gain some experience\nafter beating the story</color>";
            }
            else if(gc.cz)
            {
            text.text = "<color=#fff>Muzes soutezit az\nziskas nejake zkusenosti a\nprolomis kletbu</color>";
            }
        }
   }
}
