/*
 * Shows toys as a horizontal carousel with 4 units between them and tracks the selected index.
 * Start places the toys, gives unowned ones the unknown material, and slides the list to the saved
 * choice. MoveNext and MoveBack step the index within bounds, tell GameManager the current toy and
 * tween the list. Only the current toy and its direct neighbours stay active.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ToyList : MonoBehaviour
{
    private int curIndex;
    public Material unknowMat;
    public List<Toy> toys = new List<Toy>();
    void Start()
    {
        for (int i = 0; i < toys.Count; ++i)
        {
            // Toy i sits at local x = -4i, so moving the parent to x = 4·curIndex cancels that
            // offset. Example: index 2 sits at -8, plus 8 gives 0.
            toys[i].transform.localPosition = new Vector3(-1 * 4 * i, 0, 0);
            // Ownership is matched by list position, so the toy order must match the car ids in
            // DataManager.cars.
            if (!MonoSingleton<DataManager>.Instance.cars.Contains(i))
            {
                toys[i].SetUnknowMat(unknowMat);
            }

        }
        curIndex = MonoSingleton<DataManager>.Instance.curChooseId;

        for (int i = 0; i < toys.Count; ++i)
        {
            toys[i].gameObject.SetActive(true);
        }
        UpdateActive();

        MonoSingleton<GameManager>.Instance.SetCurToy(toys[curIndex]);
        transform.DOLocalMoveX(4 * curIndex,0.4f);
        MonoSingleton<GameManager>.Instance.SetCurToy(toys[MonoSingleton<DataManager>.Instance.curChooseId]);
        
    }

    public void MoveNext()
    {
        if (curIndex < toys.Count - 1)
        {
            curIndex++;
            MonoSingleton<GameManager>.Instance.SetCurToy(toys[curIndex]);
            Tweener tweener = transform.DOLocalMoveX(4 * curIndex, 0.4f);
            tweener.SetEase(Ease.OutCirc);
            UpdateActive();
        }
    }

    public void MoveBack()
    {
        if (curIndex > 0)
        {
            curIndex--;
            MonoSingleton<GameManager>.Instance.SetCurToy(toys[curIndex]);
            Tweener tweener = transform.DOLocalMoveX(4 * curIndex, 0.4f);
            tweener.SetEase(Ease.OutCirc);
            UpdateActive();
        }
    }

    /// <summary>
    /// Every toy is activated so the whole row is visible during the slide; distant toys are hidden
    /// and the chosen toy starts rotating only once the tween completes.
    /// </summary>
    public void MoveToCurIndex()
    {
        curIndex = MonoSingleton<DataManager>.Instance.curChooseId;


        for (int i = 0; i < toys.Count; ++i)
        {
            toys[i].gameObject.SetActive(true);
        }

        MonoSingleton<GameManager>.Instance.SetCurToy(toys[curIndex]);
        Tweener tweener = transform.DOLocalMoveX(4 * curIndex, 0.4f);
        tweener.SetEase(Ease.OutCirc);
        tweener.OnComplete(SetRotate);
        
    }

    private void SetRotate()
    {
        UpdateActive();
        toys[curIndex].SetToRotate();
    }

    public void UpdateActive()
    {
        for (int i = 0; i < toys.Count; ++i)
        {
                // Example: with curIndex 3, toys 2, 3 and 4 stay active and all others are
                // deactivated; at index 0 only toys 0 and 1 remain.
                if (i > curIndex + 1 || i < curIndex - 1)
                {
                    toys[i].gameObject.SetActive(false);
                }
                else
                {
                    toys[i].gameObject.SetActive(true);
                }
        }
    }
}
