/*
 * Launches a shooting-star sprite with a physics impulse and then spins and fades it. ShotStar
 * freezes the body, resets the child's pose and applies a random force, then starts a coroutine.
 * The coroutine waits half a second, then turns the child a fixed random angle each step while
 * lowering alpha. When autoPlay is set, enabling the object fires the star and disabling it
 * freezes the body again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarObj : MonoBehaviour {
    public Transform tranSelf;
    public Transform tranChild;
    public SpriteRenderer sprite;
    public Rigidbody2D selfRigidboy;

    [Header("Setting")]
    public bool autoPlay = false;
    /// <summary>
    /// This sets the sign of the launch force and of the spin: left pushes toward negative x and
    /// turns by a positive angle.
    /// </summary>
    public bool left = true;
    public float verticalPower = 100f;
    public float horizontalPower = 100f;
    private IEnumerator ienumMove;

    private void OnEnable() {
        if(autoPlay)ShotStar();
    }

    private void OnDisable() {
        if(autoPlay)StopShot();
    }

    public void ShotStar(){
        // Making the body kinematic first halts it, so the child can be reset without physics
        // moving it.
        selfRigidboy.isKinematic = true;
        tranChild.localPosition = Vector3.zero;
        tranChild.localEulerAngles = Vector3.zero;
        
        //開啟飛行力量
        selfRigidboy.isKinematic = false;
        // The x force uses horizontalPower and the y force uses verticalPower, each a random value
        // from the base to base+100.
        selfRigidboy.AddForce(new Vector2((left ? -1 : 1) * Random.Range(horizontalPower, horizontalPower + 100), Random.Range(verticalPower, verticalPower + 100)));

        PlayAction();
    }

    public void StopShot(){
        // This only freezes the body; the spin coroutine is stopped separately by StopAction.
        selfRigidboy.isKinematic = true;
    }

    public void PlayAction(){
        StopAction();

        ienumMove = IEnumMove();
        StartCoroutine(ienumMove);
    }

    private IEnumerator IEnumMove(){
        float alpha = 1f;
        sprite.color = new Color(1, 1, 1, alpha);
        tranChild.localEulerAngles = Vector3.zero;
        Vector3 iPrevAngle = tranChild.localEulerAngles;
        // The sprite stays fully opaque and unturned for the first half second of flight.
        yield return new WaitForSeconds(0.5f);

        // Each star picks one angle per shot, 10 to 20 degrees per step, and turns by it in the
        // opposite direction when fired right.
        float angle = Random.Range(10f, 20f);
        if(!left){
            angle *= -1;
        }

        // The loop runs until StopAction or the object is disabled. After about 34 steps of 0.03
        // each, alpha goes below zero.
        while(true){
            sprite.color = new Color(1, 1, 1, alpha);
            iPrevAngle.z += angle;
            tranChild.localEulerAngles = iPrevAngle;
            yield return new WaitForSeconds(0.03f);
            alpha -= 0.03f;
            // Reading the angle back from the transform keeps it in the range Unity normalizes
            // Euler angles to.
            iPrevAngle = tranChild.localEulerAngles;
        }
    }

    public void StopAction(){
        if(ienumMove != null){
            StopCoroutine(ienumMove);
            ienumMove = null;
        }
    }
}
