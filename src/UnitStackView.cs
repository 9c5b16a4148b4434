using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitStackView : View
{
	/**
	 * Information prefab for player unit.
	 */
	[SerializeField]
	private GameObject greenStackInfo;

	/**
	 * Information prefab for enemy unit.
	 */
	[SerializeField]
	private GameObject redStackInfo;

	/**
	 * The current unit index.
	 */
	private int currentUnit;

	/**
	 * Cache element of single entity within all information windows.
	 */
	private List<UnitToInfo> unitToData = new List<UnitStackView.UnitToInfo>();

	/// <summary>
	/// Links one unit to its floating label, count text and HP fill.
	/// </summary>
	public class UnitToInfo
	{
		public UIAnchor anchor;
		public UILabel label;
		public UIFilledSprite fillSprite;
		public BoardEntity entity;
	}

	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Initialize view using base method.
	 */
	public override void initializeView()
	{
		base.initializeView();

		if(greenStackInfo != null) 
		{
			greenStackInfo.SetActive(false);
		}

		if(redStackInfo != null) 
		{
			redStackInfo.SetActive(false);
		}
	}

	/**
	 * Disable view using base method.
	 */
	public override void disableView()
	{
		StopAllCoroutines();

		for(int i = 0; i < unitToData.Count; ++i)
		{
			Destroy(unitToData[i].anchor.gameObject);
		}

		unitToData.Clear();
	}

	/**
	 * Sets enemy and player information windows based on current amount of enemy and player units.
	 */
	public void setUnitsStacksElements(List<BoardEntity> _units)
	{
		unitToData.Clear();

		// The active children under the template's parent are earlier copies; the inactive
		// templates are kept for cloning.
		for(int i = 0; i < greenStackInfo.transform.parent.childCount; i++)
		{
			if(greenStackInfo.transform.parent.GetChild(i).gameObject.activeSelf)
			{
				Destroy(greenStackInfo.transform.parent.GetChild(i).gameObject);
			}
		}

		for(int i = 0; i < _units.Count; ++i)
		{
			if(_units[i].IsPlayer() || _units[i].isEnemyUnitMage())
			{
				continue;
			}

			GameObject go;

			if(_units[i].isPlayerUnit())
			{
				// Player units take the green template and all others the red one, each added
				// under its template's parent.
				go = NGUITools.AddChild(greenStackInfo.transform.parent.gameObject, greenStackInfo);
			}
			else
			{
				go = NGUITools.AddChild(redStackInfo.transform.parent.gameObject, redStackInfo);
			}

			if(go != null)
			{
				go.SetActive(true);
				UnitToInfo data = new UnitToInfo();
				data.anchor = go.GetComponent<UIAnchor>();
				data.label = go.GetComponentInChildren<UILabel>();
				data.entity = _units[i];
				data.fillSprite = go.GetComponentInChildren<UIFilledSprite>();
				
				// Assumes each template contains a UILabel; the fill sprite may be absent and is
				// checked.
				data.label.text = _units[i].Properties.getCurrentStackedUnits().ToString();
				
				if(data.fillSprite != null)
				{
					data.fillSprite.fillAmount = _units[i].Properties.GetHPRatio();
				}
				
				unitToData.Add(data);
			}
		}
	}

	/**
	 * Update unit HP fill sprite.
	 */
	public void updateHpFill(BoardEntity _entity)
	{
		int idx = indexOfElement(_entity);
		
		// HP at zero leaves the fill as it was, because the stack handler removes that element.
		if(idx >= 0 && _entity.Properties.HP > 0)
		{
			if(unitToData[idx].fillSprite != null)
			{
				unitToData[idx].fillSprite.fillAmount = _entity.Properties.GetHPRatio();
			}
		}
	}

	/**
	 * Update stack quantity information.
	 */
	public void updateInfoStack(BoardEntity _entity, int _stack)
	{
		int idx = indexOfElement(_entity);
		
		if(idx >= 0)
		{
			if(_stack > 0 && _entity.Properties.HP > 0)
			{
				unitToData[idx].label.text = _stack.ToString();
			}
			else
			{
				// Removing an element changes the indexes, so currentUnit is cleared rather than
				// left pointing at the wrong unit.
				Destroy(unitToData[idx].anchor.gameObject);
				unitToData.RemoveAt(idx);
				currentUnit = -1;
			}
		}
	}

	/**
	 * Handles unit change.
	 */
	public void unitChanged(BoardEntity _currentUnit)
	{
		currentUnit = indexOfElement(_currentUnit);
	}

	/**
	 * Behaviour when game object is enable.
	 */
	private void OnEnable()
	{
		StartCoroutine("autoRefresh");
	}

	/**
	 * Behaviour when game object is disable.
	 */
	private void OnDisable()
	{
		StopAllCoroutines();
	}

	/**
	 * Update every information window with current units state.
	 */
	private IEnumerator autoRefresh()
	{
		//start in the next frame
		yield return null;
		
		while(true)
		{
			for(int i = 0; i < unitToData.Count; ++i)
			{
				// Moves every label to its unit each frame and hides it while the unit is hiding.
				unitToData[i].anchor.relativeOffset = getRelativeOffset(unitToData[i].entity);

				if(unitToData[i].entity.IsHidding())
				{
					unitToData[i].anchor.gameObject.SetActive(false);
				}
				else
				{
					unitToData[i].anchor.gameObject.SetActive(true);
				}
			}

			yield return new WaitForEndOfFrame();
		}
	}

	/**
	 * Calculate position of information window by unit position.
	 */
	private Vector2 getRelativeOffset(BoardEntity _unit)
	{
		if(_unit == null)
		{
			return Vector3.zero;
		}

		// Places the label half a unit below the entity, as a fraction of the screen. For example,
		// x=480 on a 960-wide screen gives 0.5.
		Vector3 position = Camera.main.WorldToScreenPoint(_unit.transform.position + Vector3.down * 0.5f);
		
		Vector2 pos = new Vector2(position.x / Screen.width, position.y / Screen.height);
		
		return pos;
	}

	/**
	 * Find unitToData index by BoardEntity.
	 */
	private int indexOfElement(BoardEntity _entity)
	{
		for(int i = 0; i < unitToData.Count; ++i)
		{
			if(unitToData[i].entity == _entity)
			{
				return i;
			}
		}
		
		return -1;
	}	
}
