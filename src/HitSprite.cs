/*
 * Shows one sprite picked at random from the array.
 */
using UnityEngine;

public class HitSprite : MonoBehaviour
{
    public Sprite[] sprite;
    void Start()
    {
        int random = Random.Range(0, sprite.Length);
        GetComponent<SpriteRenderer>().sprite = sprite[random];
    }
}
