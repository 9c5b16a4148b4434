/*
 * Declares an attribute type that adds nothing beyond the Attribute base class.
 */
using UnityEngine;

public class AIControllerAttribute : Attribute {

}
