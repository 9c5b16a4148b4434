/*
 * Unit tests for BoardHelper's grid direction helpers under SharpUnit. A diagonal step yields no
 * direction, and each one-cell axis step maps to RIGHT, LEFT, UP or DOWN. Converting a direction
 * to a vector returns (1,0) for RIGHT and null for an undefined enum value.
 */
using UnityEngine;
using SharpUnit;

public class Test_BoardHelper : TestCase
{
    [UnitTest]
    public void TestNullDirection()
    {
        var dir = BoardHelper.TryGetDirectionBetweenNodes(new Vector2(1, 1), new Vector2(2,2));
        Assert.Null(dir);
    }
    
    [UnitTest]
    public void TestOtherDirections()
    {
        // Positive x is RIGHT and positive y is UP; directions are compared as ints.
        BoardDirection? dir = BoardHelper.TryGetDirectionBetweenNodes(new Vector2(1, 1), new Vector2(2, 1));
        Assert.NotNull(dir);
        Assert.Equal((int)BoardDirection.RIGHT, (int)dir.Value);
        
        dir = BoardHelper.TryGetDirectionBetweenNodes(new Vector2(2, 1), new Vector2(1, 1));
        Assert.NotNull(dir);
        Assert.Equal((int)BoardDirection.LEFT, (int)dir.Value);
        
        dir = BoardHelper.TryGetDirectionBetweenNodes(new Vector2(1, 1), new Vector2(1, 2));
        Assert.NotNull(dir);
        Assert.Equal((int)BoardDirection.UP, (int)dir.Value);
        
        dir = BoardHelper.TryGetDirectionBetweenNodes(new Vector2(1, 1), new Vector2(1, 0));
        Assert.NotNull(dir);
        Assert.Equal((int)BoardDirection.DOWN, (int)dir.Value);
    }
    
    [UnitTest]
    public void TestDirectionToVector()
    {
        Vector2? vec = BoardHelper.TryGetVectorFromDirection(BoardDirection.RIGHT);
        Assert.NotNull(vec);
        Assert.Equal(1f, vec.Value.x);
        Assert.Equal(0f, vec.Value.y);
        
        // 21 matches no BoardDirection member, so the helper must report null.
        vec = BoardHelper.TryGetVectorFromDirection((BoardDirection)21);
        Assert.Null(vec);
    }
    
}
