/*
 * Wraps a GameObject with a velocity and shifts its position by vel * Time.deltaTime on each call,
 * so the move methods are meant to run once per frame. acceledMove and moveAndDampVel change vel
 * only after moving, so the new velocity first shows on the next call.
 */
using UnityEngine;

public class MGameObject  {
    public GameObject gameObject;
    protected Vector3 vel      = Vector3.zero;
    private Vector3 tPosVec   = Vector3.zero;

    public MGameObject(GameObject obj) {
        this.gameObject = obj;
        this.tPosVec = obj.transform.position;
    }
    public void acceledMove(float velMagLimit, Vector3 accel) {
        tPosVec                = gameObject.transform.position;
        tPosVec               += vel * Time.deltaTime;
        gameObject.transform.position = tPosVec;

        MyGameScripts.accelerateVec(ref vel, accel, velMagLimit);
    }

    public void move()
    {
        tPosVec = gameObject.transform.position;
        tPosVec += vel * Time.deltaTime;
        gameObject.transform.position = tPosVec;
    }

    public void moveAndDampVel(float dampMag)
    {
        tPosVec = gameObject.transform.position;
        tPosVec += vel * Time.deltaTime;
        gameObject.transform.position = tPosVec;

        // Abs makes a negative damping amount act like its positive size.
        MyGameScripts.dampVector(ref vel, Mathf.Abs(dampMag));
    }

    public virtual void reset() {
        vel = Vector3.zero;
    }
    public Vector3 getVel() {
        return vel;
    }
}
