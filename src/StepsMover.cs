/*
 * Moves the mover transform to the next point on each nextStep call, and begin restarts from the
 * first point. Once every point has been used, each further call raises OnMovementFinished instead
 * of moving, because the index stays at the list length.
 */
using UnityEngine;
using System;

public class StepsMover : MonoBehaviour
{
    [SerializeField]
    private Transform moverTransform;

    public Transform MoverTransform
    {
        get
        {
            return moverTransform;
        }
    }

    [SerializeField]
    private Transform[] pointList;

    private int pointIndex = 0;

    public System.Action OnMovementFinished;

    public void begin()
    {
        pointIndex = 0;
    }

    public void nextStep()
    {
        if (pointIndex == pointList.Length)
        {
            movementFinished();
            return;
        }

        moverTransform.position = pointList[pointIndex].position;
        pointIndex++;
    }

    protected void movementFinished()
    {
        if(OnMovementFinished != null)
        {
            OnMovementFinished();
        }
    }
}
