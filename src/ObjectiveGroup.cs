/*
 * Cluster of board entities treated as one objective. It tracks a bounding box of tiles and a
 * strength score, grows by merging with groups whose boxes touch, and answers whether it threatens
 * a given entity. width and height are inclusive offsets, one less than the tile span.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveGroup 
{
	private List<BoardEntity> entities;
	/// <summary>
	/// Strength of the single entity, or after a merge the sum of the members' strengths times the
	/// member count.
	/// </summary>
	private float groupStrength;
	private int width;
	private int height;
	private int rootNodeX;
	private int rootNodeY;
	
	public float TotalStrength
	{
		get{ return groupStrength;}
	}
	
	public List<BoardEntity> GroupEntities
	{	
		get { return entities; }		
	}
	
	public ObjectiveGroup(BoardEntity _baseEntity)
	{
		entities = new List<BoardEntity>();
		entities.Add(_baseEntity);
		
		groupStrength = _baseEntity.getAiStrength();
		width = (int)_baseEntity.Properties.BoardSize.x-1;
		height = (int)_baseEntity.Properties.BoardSize.y-1;
		rootNodeX = (int)_baseEntity.Properties.BoardPosition.x;
		rootNodeY = (int)_baseEntity.Properties.BoardPosition.y;
	}
	
	/// <summary>
	/// The new box spans both old boxes. Example: strengths 3 and 5 give (3+5)*2 = 16, and merging
	/// in a member of strength 4 makes (3+5+4)*3 = 36.
	/// </summary>
	public void merge(ObjectiveGroup _newGroup)
	{
		entities.AddRange(_newGroup.entities);
		int newX = (rootNodeX < _newGroup.rootNodeX) ? rootNodeX : _newGroup.rootNodeX;
		int newY = (rootNodeY < _newGroup.rootNodeY) ? rootNodeY : _newGroup.rootNodeY;
		
		int newWidth = ( (rootNodeX + width) > (_newGroup.rootNodeX + _newGroup.width)) ? (rootNodeX + width) : (_newGroup.rootNodeX + _newGroup.width)  ;
		int newHeight = ( (rootNodeY + height) > (_newGroup.rootNodeY + _newGroup.height)) ? (rootNodeY + height) : (_newGroup.rootNodeY + _newGroup.height)  ;
		
		rootNodeX = newX;
		rootNodeY = newY;
		
		width = newWidth - newX;
		height = newHeight - newY;
		
		groupStrength = 0;
		
		for(int i = 0; i < entities.Count; ++i)
		{
			groupStrength += entities[i].getAiStrength();
		}
		
		groupStrength *= entities.Count;
	}
	
	/// <summary>
	/// The group's own box is grown by one tile on every side before the overlap test, so touching
	/// or diagonal neighbours merge. Example: a one-tile group at x = 0 merges with one at x = 1
	/// but not with one at x = 2.
	/// </summary>
	public bool canBeMerged(ObjectiveGroup _newGroup)
	{
		int xLeft = rootNodeX - 1;
		int yTop = rootNodeY - 1;
		int myWidth = width + 2;
		int myHeight = height + 2;
		
		int xLeft2 = _newGroup.rootNodeX;
		int yTop2 = _newGroup.rootNodeY;
		int w2 = _newGroup.width;
		int h2 = _newGroup.height;
		
		if (xLeft > (xLeft2 + w2) || (xLeft + myWidth) < xLeft2 ||
				yTop > (yTop2 + h2) || (yTop + myHeight) < yTop2)
		{
		   return false;
		}
		return true;
	}
	
	/// <summary>
	/// A threat needs more strength than the entity and a distance under 6; the size passed is
	/// width + 1 by height + 1 tiles.
	/// </summary>
	public bool isThreatFor(BoardEntity _entity)
	{
		if(groupStrength > _entity.getAiStrength() && 
			BattleCalculator.GetDistanceBetweenEntities(new Vector2(rootNodeX, rootNodeY), new Vector2(width + 1, height + 1), _entity.Properties.BoardPosition, _entity.Properties.BoardSize) < 6)
		{			
			return true;
		}
		return false;
	}
	
	public override string ToString ()
	{
		string entityNames = string.Empty;
		for(int i = 0; i < entities.Count; ++i)
		{
				entityNames += entities[i].name + ", ";	
		}
		return string.Format("[ObjectiveGroup]: " + entityNames + " totalStrength: " + groupStrength);
	}
	
	/// <summary>
	/// Groups of one or two return their first member. Otherwise the member nearest the box center,
	/// found by integer halving, wins; the search starts at distance 100 with index 0 as the
	/// default.
	/// </summary>
	public BoardEntity getCenterMostEntity()
	{
		if(entities.Count <= 2)
		{
			return entities[0];	
		}
				
		Vector2 center = new Vector2(rootNodeX + width/2, rootNodeY + height/2);
		
		float distance = 100;
		int bestField = 0;
		for(int i = 0; i < entities.Count; ++i)
		{
			float newDistance = (center - entities[i].Properties.BoardPosition).magnitude;
			if(newDistance < distance)
			{
				distance = newDistance;
				bestField = i;
			}
		}	
		return entities[bestField];
	}
}
