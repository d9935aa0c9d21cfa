/*
 * Sets up one scene object once, at Start, from the shared story value or the floor number. In
 * normal mode at most one effect applies, tested in order: hide a renderer, tint a sprite, or show
 * or hide another sprite inside a story window. In liminal mode it drives an Animator integer and
 * may swap a backdrop sprite.
 */
using UnityEngine;

public class ObjectInactive : MonoBehaviour
{
    [SerializeField] Renderer inAc;
    [SerializeField] int storyDeO;
    
    [SerializeField] SpriteRenderer inAcSr;
    
    [SerializeField] SpriteRenderer ac;
    [SerializeField] int endStoryDeO;

    public bool liminal;
    Animator floorL;
    public SpriteRenderer backL;
    public Sprite men;
    public Sprite women;

    // Start is called before the first frame update
    void Start()
    {
        if (liminal == false)
        {
            // Story 1408 is excluded here, so with inAc set that value falls through to the later
            // branches.
            if (inAc != null && EventAutoC.story >= storyDeO && EventAutoC.story != 1408)
            {
                inAc.enabled = false;
            }
            else if (inAcSr != null && EventAutoC.story >= storyDeO)
            {
                inAcSr.color = new Color32(47, 38, 67, 170);
            }
            else if (ac != null && EventAutoC.story >= storyDeO && EventAutoC.story <= endStoryDeO && endStoryDeO != 0)
            {
                ac.enabled = true;
            }
            else if (ac != null)
            {
                ac.enabled = false;
            }
        }
        else
        {
            floorL = GetComponent<Animator>();
            // Without a backdrop the method returns before the floor parameter is set.
            if(backL == null)
            {
                return;
            }

            // Floors 2 and 5 use the men sprite and 3 and 6 the women sprite; other floors keep
            // the current sprite, and unknown floors map to 0.
            switch (ReExitScene.numFloor)
            {
                case 1:
                    floorL.SetInteger("floor", 1);
                    break;
                case 2:
                    floorL.SetInteger("floor", 2);
                    backL.sprite = men;
                    break;
                case 3:
                    floorL.SetInteger("floor", 3);
                    backL.sprite = women;
                    break;
                case 4:
                    floorL.SetInteger("floor", 4);
                    break;
                case 5:
                    floorL.SetInteger("floor", 5);
                    backL.sprite = men;
                    break;
                case 6:
                    floorL.SetInteger("floor", 6);
                    backL.sprite = women;
                    break;
                case 7:
                    floorL.SetInteger("floor", 7);
                    break;
                case 8:
                    floorL.SetInteger("floor", 8);
                    break;
                default:
                    floorL.SetInteger("floor", 0);
                    break;
            }
        }
    }
}
