/*
 * Declares an entity type that adds nothing beyond the Entity base class.
 */
using UnityEngine;

public class AIEntity : Entity
{

}
