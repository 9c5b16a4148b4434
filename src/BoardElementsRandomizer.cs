/*
 * Spawns randomly chosen, randomly rotated obstacle elements near the board centre and tracks them
 * so DestroyElements can remove them later. An element is skipped when all three of its random
 * positions are occupied, so fewer than the requested amount may appear.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardElementsRandomizer : MonoBehaviour {
  [SerializeField]
  private BoardElement[] elements;

  private List<BoardElement> createdElements = new List<BoardElement>();

  public void CreateElements(int _amount) {
    if (_amount <= 0) {
      return;
    }

    int width = (int)BattleSettings.Instance.size.x;
    int height = (int)BattleSettings.Instance.size.y;

    // Clear only forgets earlier elements without destroying them, so DestroyElements should run
    // first.
    createdElements.Clear();

    for (int       i=0; i < _amount; ++i) {
      BoardElement element  = elements[Random.Range(0, elements.Length)];
      Vector2       pos     = Vector2.zero;
      bool          canCreate = false;
      // Integer Random.Range excludes its upper bound, so this is 0 or 1, matching NONE or R90,
      // and R90 swaps the footprint's width and height.
      int           rotation = Random.Range(0, 2);
      Vector2       elemSize = new Vector2(element.Size.x, element.Size.y);

      if (rotation == (int)BoardElement.ElementRotation.R90) {
        int tmp       = (int)elemSize.x;
        elemSize.x    = elemSize.y;
        elemSize.y    = tmp;
      }

      int           tries = 0;
      do {
        // x falls between width/2-4 and width/2+3, and y between height/2-2 and height/2+3, so
        // with width 10 x ranges from 1 to 8.
        pos = new Vector2((width / 2 + Random.Range(-4, 4)), (height / 2 - Random.Range(-3, 3)));
        canCreate = BoardField.Instance.IsPlaceEmpty(pos, elemSize, Vector2.zero, false);
        if (canCreate) {
          break;
        }

        tries++;
      } while (tries < 3);

      if (canCreate) {
        element = (BoardElement)Instantiate(element);
        element.PlaceElement(pos, elemSize, (BoardElement.ElementRotation)rotation);
        createdElements.Add(element);
      }
    }
  }

  public void DestroyElements() {
    while (createdElements.Count > 0) {
      BoardElement  elem  = createdElements[0];
      createdElements.RemoveAt(0);
      Destroy(elem.gameObject);
    }
  }
} // end of BoardElementsRandomizer class
