/*
 * Moves the formation in steps once per second. Unlocked, or locked with the counter at any value
 * other than 3, it shifts 0.25 units per step and turns around every eight steps. Locked with the
 * counter at 3, the shifting stops and the grid width widens and narrows instead.
 */
using UnityEngine;

public class formation : MonoBehaviour {
    public static formation current;
    // Sweep speed between X axes //
    private float mOffsetAmount;
    // Time Buffer //
    private float mOffsetTimer;
    // Cycle between X iterations //
    private float mOffsetDelay;
    public int mOffsetCounter;
    // Either left or right //
    public int mOffsetDirection;

    private float mSpreadTimer;
    private float mSpreadDelay;
    public int mSpreadCounter;
    // Either left or right //
    public int mSpreadDirection;

    // define grid size //
    private Vector2 mGridSize;

    public bool mLocked;

    void Awake() {
        current = this;
    }
    void Start() {
        mOffsetAmount = 0.25f;
        mOffsetDelay = 1f;
        mOffsetTimer = 0f;
        // Starting at 4 puts the first turn four steps in, so the group moves 1 unit right, then
        // sweeps 2 units each way.
        mOffsetCounter = 4;
        mOffsetDirection = 1;

        mSpreadTimer = 0f;
        mSpreadDelay = 1f;
        mSpreadCounter = 0;
        mSpreadDirection = 1;

        mLocked = false;

        mGridSize = new Vector2(5f, 5f);

    }

    void Lock() {
        mLocked = true; 
    }
    // Update is called once per frame
    void Update() {
        mMoveFormation();

    }

    void setFormation(formation f) {

    }

    void mMoveFormation() {
        if (mLocked == true && mOffsetCounter == 3) {

            mSpreadTimer += Time.deltaTime;
            if (mSpreadTimer >= mSpreadDelay) {
                mSpreadCounter += mSpreadDirection;
                // Odd counters change the width by 2 and even ones by 1: from 0 to 4 it grows 5,
                // 7, 8, 10, 11, then shrinks 9, 8, 6, 5.
                mGridSize.x += mSpreadDirection * (mSpreadCounter % 2 == 0 ? 1 : 2);
                if (mSpreadCounter == 4 || mSpreadCounter == 0) {
                    mSpreadDirection *= -1;
                }
                mSpreadTimer = 0f;
            }
        } else if (mLocked == false || mOffsetCounter != 3) {
            mOffsetTimer += Time.deltaTime;
            if (mOffsetTimer >= mOffsetDelay) {
                mOffsetCounter++;
                transform.Translate(Vector2.right * mOffsetDirection * mOffsetAmount);
                if (mOffsetCounter == 8) {
                    mOffsetCounter = 0;
                    mOffsetDirection *= -1;
                }
                mOffsetTimer = 0f;

            }

        }

    }




}
