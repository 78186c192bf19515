/*
 * Shows a message line that slides up into place. StartMoveUp drops the inner child 10 units at
 * once, and after the delay MoveUp tweens its y from -10 to 0 over 0.3 s through
 * MoveCanvasRenderer.
 */
using UnityEngine;

public class MsgRowObj : MonoBehaviour 
{
	public RectTransform tranSelf;
	public RectTransform tranChild;
	public MainFont txtMsg;


	void Start () 
	{
		
	}

	public void Init(string _msg)
	{
		txtMsg.SetText(_msg);
	}

	public void StartMoveUp(float _delay)
	{
		tranChild.anchoredPosition3D = new Vector3(0, -10, 0);
		LeanTween.delayedCall(_delay, ()=>{
			MoveUp();
		});
		
	}
	
	
	
	public void MoveUp()
	{
		LeanTween.value(tranChild.gameObject, MoveCanvasRenderer, -10, 0, 0.3f).setEase(LeanTweenType.easeOutQuad)
			.setOnComplete(()=>{
				// Sets the exact end position once the eased tween completes.
				tranChild.anchoredPosition3D = new Vector3(0, 0, 0);
			});
	}
	
	public void MoveCanvasRenderer(float _val)
	{
		tranChild.anchoredPosition3D = new Vector3(0, _val, 0);
	}




	
}
