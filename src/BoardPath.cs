/*
 * Ordered list of board nodes forming a route, front being the current step and back the
 * destination. Callers build it with addAtBegining or addAtEnd and consume it with the pop
 * methods, which return null once the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardPath
{
    #region private fields

    private List<BoardNode> nodesPath = new List<BoardNode>();

    #endregion

    public bool isEmpty { get { return this.nodesPath.Count == 0 ? true : false; } }

    public int Length { get { return this.nodesPath.Count; } }

    /// <summary>
    /// Removes and returns the front node, or null when the path is empty.
    /// </summary>
    public BoardNode popFirstNode()
    {
        if (this.nodesPath.Count == 0)
            return null;

        var temp = this.nodesPath[0];
        this.nodesPath.RemoveAt(0);

        return temp;
    }

    public BoardNode popLastNode()
    {
        if (this.nodesPath.Count == 0)
            return null;

        var temp = this.nodesPath[this.nodesPath.Count - 1];
        this.nodesPath.RemoveAt(this.nodesPath.Count - 1);

        return temp;
    }

    public BoardNode getEndNode()
    {
        if (this.nodesPath.Count > 0)
            return this.nodesPath[this.nodesPath.Count - 1];

        return null;
    }

    /// <summary>
    /// No empty check, so an empty path throws ArgumentOutOfRangeException.
    /// </summary>
    public BoardNode getCurrentNode()
    {
        return this.nodesPath[0];
    }

    public void addAtBegining(BoardNode _node)
    {
        this.nodesPath.Insert(0, _node);
    }

    public void addAtEnd(BoardNode _node)
    {
        this.nodesPath.Add(_node);
    }

    public BoardNode tryGetNodeAt(int _index)
    {
        if (_index >= 0 && _index < this.nodesPath.Count)
            return this.nodesPath[_index];

        return null;
    }

    public override string ToString()
    {
        return string.Format("[BoardPath: isEmpty={0}, Length={1}]", this.isEmpty, this.Length);
    }
}
