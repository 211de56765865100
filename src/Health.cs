/*
 * Keeps one heart child object per point of health: it creates the starting hearts from a skill
 * value and adds or removes hearts on request.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public GameObject heart;
    GameControl gc;

    void Start()
    {
        gc = GameControl.control;
        // The int cast applies before the division by 11, so skillF from 0 to 10 gives one heart
        // and 22 gives three.
        for (int i = 0; i < 1 + (int)gc.skillsList[3].skillF/11; i++)//vypocet aby se zvetsil o jeden ttrat po tretim skilllu
        {
            GameObject srdce = Instantiate(heart, transform.position, transform.rotation);
            srdce.transform.SetParent(this.transform);
            srdce.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void AddHeart()
    {
        GameObject srdce = Instantiate(heart, transform.position, transform.rotation);
        srdce.transform.SetParent(this.transform);
        srdce.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void DestroyHeart(int kolik)
    {
        int knicenoSrdcu = kolik;
        // Asking for more hearts than exist removes all of them; Destroy takes effect at the end
        // of the frame, so the child indices stay valid inside the loop.
        if (transform.childCount - kolik < 0)
        {
            knicenoSrdcu = transform.childCount;
        }
        for (int i = 0; i < knicenoSrdcu; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
