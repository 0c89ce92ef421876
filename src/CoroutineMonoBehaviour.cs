/*
 * Runs queued enumerators one at a time from Update, advancing the head of the queue one step per
 * frame. When a step yields another IEnumerator, the current one is pushed onto mParentWork and
 * the yielded one runs until it ends, after which the parent resumes. Stop removes a queued entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class CoroutineMonoBehaviour : MonoBehaviour
{
    private readonly List<IEnumerator> frameList = new List<IEnumerator>();

    IEnumerator mCurrentWork;

    private readonly Stack<IEnumerator> mParentWork = new Stack<IEnumerator>();

    public IEnumerator Do(IEnumerator ienumerator)
    {
        frameList.Add(ienumerator);
        return ienumerator;
    }

    public void Stop(IEnumerator ienumerator)
    {
        var index = frameList.IndexOf(ienumerator);
        if (index >= 0)
        {
            // Only the head can be running, so clearing mCurrentWork and the parent stack makes
            // the next head start from its own first step.
            if (index == 0)
            {
                mCurrentWork = null;
                mParentWork.Clear();
            }

            frameList.RemoveAt(index);
        }
    }

    private void Update()
    {
        FrameWork();
    }

    private void FrameWork()
    {
        if (mCurrentWork == null && frameList.Count == 0)
            return;

        if (mCurrentWork == null)
        {
            mCurrentWork = frameList[0];
        }

        // When a nested enumerator ends, its parent resumes; when the queue head itself ends, it
        // is removed.
        if (!mCurrentWork.MoveNext())
        {
            if (mParentWork.Count > 0)
            {
                mCurrentWork = mParentWork.Pop();
            }
            else
            {
                mCurrentWork = null;
                frameList.RemoveAt(0);
            }
        }
        else
        {
            if (mCurrentWork.Current is IEnumerator enumerator)
            {
                mParentWork.Push(mCurrentWork);
                mCurrentWork = enumerator;
            }
        }
    }
}
