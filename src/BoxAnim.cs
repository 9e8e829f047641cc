/*
 * Shows the open or close sprite to match the box's opened state.
 */
using UnityEngine;
public class BoxAnim:MonoBehaviour,IBoxAnim
{
    public SpriteRenderer srenderer;
    public Sprite open;
    public Sprite close;
    public void ChangeState(bool isOpened){
        srenderer.sprite = isOpened?open:close;
    }
}
