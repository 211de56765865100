/*
 * Rebuilds an inventory panel from GameControl: one child per collected fruit with its count and
 * sprite, a ghost-jar counter, and star images on each opened skill. Both rebuilds run in Start
 * and again on every later enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FruitCount : MonoBehaviour {

    public GameObject fruitCount;
    public GameObject ghostinjar;
    private GameControl gc;

    bool initialized;

    void OnEnable()
    {
        // The first OnEnable comes before Start, while gc is still unset, so the flag skips it and
        // Start does the first build.
        if (initialized)
        {
            FruitRecount();
            SkillStars();
        }
    }

    // Use this for initialization
    void Start () {
        
        gc = GameControl.control;

        initialized = true;

        FruitRecount();
        SkillStars();
    }

    void FruitRecount()
    {
        int pocet = transform.childCount;

        // destrojovani vsech deti
        for (int i = pocet - 1; i >= 0; i--)   // destroj childu
        {
             // Destroy takes effect at the end of the frame, so old entries remain beside the new
             // ones until then.
             Destroy(transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < gc.fruitList.Count; i++)    // Instantiate
        {
            GameObject fruits = Instantiate(fruitCount, transform.position, transform.rotation);
            fruits.transform.SetParent(transform);

            // SetParent keeps world scale by default, so the local scale is set back to 1.
            fruits.transform.localScale = new Vector3(1f, 1f,1f);

            fruits.GetComponentInChildren<Text>().text = "" + gc.fruitList[i].fruitCount;
            fruits.GetComponentInChildren<Image>().sprite = gc.fruitsSprite[gc.fruitList[i].fruitID];
        }

        //ghosts

        if (gc.ghostStorage > 0)
        {
            // The jar is shown only when ghosts are stored; nothing here hides it again when the
            // count drops to 0.
            ghostinjar.SetActive(true);
            ghostinjar.GetComponentInChildren<Text>().text = "" + gc.ghostStorage;
        }

    }

    void SkillStars()
    {
        for (int i = 0; i < gc.skillsOpened.Count; i++)
        {
            Image[] hvezdy = gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>();

            for (int q = 0; q < hvezdy.Length; q++)
            {
                hvezdy[q].color = new Color(1f, 1f, 1f, 1f);
            }

            // skillCap 30, 60 and 100 put the star sprite on the first one, two and three Image
            // components; other values leave the sprites unchanged after the colour reset.
            if (gc.skillsList[gc.skillsOpened[i]].skillCap == 30)
            {
                gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>()[0].sprite = gc.star;
            }
            else if (gc.skillsList[gc.skillsOpened[i]].skillCap == 60)
            {
                gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>()[0].sprite = gc.star;
                gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>()[1].sprite = gc.star;
            }
            else if(gc.skillsList[gc.skillsOpened[i]].skillCap == 100)
            {
                gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>()[0].sprite = gc.star;
                gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>()[1].sprite = gc.star;
                gc.skillList[gc.skillsOpened[i]].GetComponentsInChildren<Image>()[2].sprite = gc.star;
            }
        }
    }
}
