using UnityEngine;

/// <summary>
/// The selection mark a board entity may carry (BoardEntity.SelectionMark); nothing assigns one.
/// </summary>
public class EntityMark : MonoBehaviour
{
}
