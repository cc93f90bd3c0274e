/*
 * Cycles the sprites array through a UI Image on the same GameObject, in play mode and the editor;
 * Start shows the first sprite, then Update steps one sprite forward each time accumulated time
 * reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImageAnimation : MonoBehaviour
{
	public Sprite[] sprites;
    private float time = 0;
    private int index = 0;
    private Image image;

    public float speed = 50.0f;

    // Use this for initialization
    void Start()
    {
        if (this.GetComponent<Image>() != null)
        {
            image = this.GetComponent<Image>();

            image.sprite = sprites[index];
        }        
    }

    // Update is called once per frame
    void Update()
    {
        // At speed 50, a step comes after about 1/50 second; resetting time to 0 caps it at one
        // sprite per frame.
        time += Time.deltaTime * speed;
        if (time >= 1.0f)
        {
            index++;
            // Wraps back to the first sprite after the last.
            if (index == sprites.Length)
            {
                index = 0;
            }

            if (image != null)
            {
                image.sprite = sprites[index];
            }
            time = 0;
        }
    }
}
