/*
 * Holds the transformer rows and passes each refresh call on to every row, or replays one row's
 * animation by its array position.
 */
using UnityEngine;

public class jMatTransformerManager : MonoBehaviour {


    public jMatTransformerItem[] transformerItems;

    public void refreshTransformer()
    {
        for(int i = 0; i < transformerItems.Length; ++i)
        {
            transformerItems[i].refreshMaterialCount();
        }
    }

    public void refreshTransformCost()
    {
        for(int i = 0; i < transformerItems.Length; ++i)
        {
            transformerItems[i].refreshTransformCost();
        }
    }

    /// <summary>
    /// Stop before Play restarts the animation from its beginning even if it is still running.
    /// </summary>
    public void showAddAnimation(int index)
    {
        transformerItems[index].GetComponent<Animation>().Stop();
        transformerItems[index].GetComponent<Animation>().Play();
    }
}
