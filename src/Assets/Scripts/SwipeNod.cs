/*
 * Records one 2D point and a time; time stays -1 until set copies x and y.
 */
using UnityEngine;

public class SwipeNod {
    public Vector2 pos;
    public float time;

    public SwipeNod() {
        pos = new Vector2();
        time = -1;
    }

    public void set(Vector3 pos, float time) {
        this.pos.Set(pos.x, pos.y);
        this.time = time;
    }
}
