/*
 * Shows recent log messages, and optionally input diagnostics, in an on-screen text field. Awake
 * creates the queue before OnEnable subscribes HandleLog to Unity's log event, and OnDisable
 * unsubscribes it. Each log line rebuilds the whole text from the queue. The private diagnostic
 * methods each overwrite that same text with touch, pointer, tween or per-finger details taken
 * from CameraMove and the event system's input module.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TestMessage2DUI : MonoBehaviour {
    public Transform tranSelf;
    public EventSystem eventSystem;
    public CameraMove cameraMove;
    public MainFont txtMsg;
    /// <summary>
    /// This holds the newest log messages, at most 11.
    /// </summary>
    public Queue<string> logMsgs;

    /// <summary>
    /// These keep the last mouse click and the first touch position, so the diagnostics still show
    /// them after input ends.
    /// </summary>
    private Vector3 mousePoint;
    private Vector3 touchPoint;

    public void Awake() {
        logMsgs = new Queue<string>();
    }

    void Start () {
        tranSelf.gameObject.SetActive(true);
    }

    public void OnEnable() {
        // This message is logged before the handler is subscribed, so it does not show up in the
        // panel.
        Debug.Log("Init LogMessage...");
        // The main-thread callback, since HandleLog touches the UI and an unsynchronized queue.
        Application.logMessageReceived += HandleLog;
    }

    public void OnDisable() {

        Application.logMessageReceived -= HandleLog;
    }

    public void HandleLog(string _log, string _stackTrace, LogType _type) {
        // A message is dropped only when more than 10 are queued, so the queue settles at 11: at
        // 11 one is removed and the new one makes 11 again.
        if (this.logMsgs.Count > 10) {
            this.logMsgs.Dequeue();
        }
        this.logMsgs.Enqueue(_log);

        // The text is rebuilt from every queued message on each log call, oldest first, one per
        // line.
        StringBuilder sb = new StringBuilder(string.Empty);
        foreach (string str in this.logMsgs) {
            sb.Append(str);
            sb.Append("\r\n");
        }
        
        txtMsg.SetText(sb.ToString());
    }
    
    void Update () {
	}

    private void CheckInputTouch(){
        StringBuilder sb = new StringBuilder(string.Empty);        

        if (Input.GetMouseButtonDown(0)){
            // The click point is captured only on the frame the button goes down.
            this.mousePoint = Input.mousePosition;
        }

        if(Input.touchCount > 0){
            this.touchPoint = Input.GetTouch(0).position;
        }

        // Green Yes or red No uses rich-text colour tags, which the text component must support to
        // show colours.
        sb.Append("Click : " + (cameraMove.isFirstTouch ? "<color=green>Yes</color>" : "<color=red>No</color>"));            
        sb.Append("\r\nTouch State : " + cameraMove.touchState);            
        sb.Append("\r\nMouse Point : " + this.mousePoint);            
        sb.Append("\r\nTouch Point : " + this.touchPoint);            
        sb.Append("\r\nTouch Message : " + cameraMove.touchMessage);            

        txtMsg.SetText(sb.ToString());
    }

    private void UpdateTouch(){
        StringBuilder sb = new StringBuilder(string.Empty);

		sb.Append("Click : " + (cameraMove.isFirstTouch ? "<color=green>Yes</color>" : "<color=red>No</color>"));            
        sb.Append("\r\nTouch State : " + cameraMove.touchState);
        
        sb.Append("\r\nPointer Over Obj : ");
        // Pointer id -1 is Unity's left mouse pointer. The current input module must be a
        // CustomStandaloneInputModule, or the cast below throws.
        if(eventSystem.currentInputModule.IsPointerOverGameObject(-1)){            
            CustomStandaloneInputModule inputModule = (CustomStandaloneInputModule)eventSystem.currentInputModule;
            sb.Append(inputModule.GetPointerData().pointerEnter.name + " Tag : " + inputModule.GetPointerData().pointerEnter.tag);
        }
        
        // A selected object counts as a canvas element only if it has a CanvasRenderer.
        if(eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.GetComponent<CanvasRenderer>() != null){
            sb.Append("\r\nCanvas : " + eventSystem.currentSelectedGameObject.name + " " + eventSystem.currentSelectedGameObject.tag);
        }
        
        txtMsg.SetText(sb.ToString());
    }

    private void UpdateTween(){        
        StringBuilder sb = new StringBuilder(string.Empty);
        // This shows how many LeanTween tweens are running, next to a fixed "/400" text.
        sb.Append("\r\nTweensRunning :" + LeanTween.tweensRunning + "/400");
        txtMsg.SetText(sb.ToString());
    }

    private void DisplayTouchFinger(){
        StringBuilder sb = new StringBuilder(string.Empty);

        CustomStandaloneInputModule inputModule = (CustomStandaloneInputModule)eventSystem.currentInputModule;
        
        if(Input.touchCount > 0){
            // Each finger over a UI object gets its own line, such as "0) P:name E:name D:name".
            // Each press, enter or drag part appears only when that pointer data is set.
            foreach (Touch iTouch in Input.touches)
            {
                if (inputModule.IsPointerOverGameObject(iTouch.fingerId)){
                    
                    
                    sb.Append(string.Format("{0}) ", iTouch.fingerId));
                    if(inputModule.GetPointerData(iTouch.fingerId).pointerPress != null){
                        sb.Append(string.Format("P:{0} ", inputModule.GetPointerData(iTouch.fingerId).pointerPress.name));
                    }
                    if(inputModule.GetPointerData(iTouch.fingerId).pointerEnter != null){
                        sb.Append(string.Format("E:{0} ", inputModule.GetPointerData(iTouch.fingerId).pointerEnter.name));
                    }
                    if(inputModule.GetPointerData(iTouch.fingerId).pointerDrag != null){
                        sb.Append(string.Format("D:{0} ", inputModule.GetPointerData(iTouch.fingerId).pointerDrag.name));
                    }
                    sb.Append("\r\n");
                }
            }
        }

        // The selected object is listed after all finger lines, whether or not any touch is
        // active.
        if(eventSystem.currentSelectedGameObject != null){
            sb.Append(string.Format("SelObj:{0} ", eventSystem.currentSelectedGameObject.name));
            sb.Append("\r\n");
        }

        txtMsg.SetText(sb.ToString());
    }
}
