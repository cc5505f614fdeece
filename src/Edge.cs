/*
 * Holds an undirected link between two integer node ids that Unity can serialize; equality,
 * hashing and the == and != operators all ignore which node is stored first.
 */
using System;

[Serializable]
public struct Edge
{
    /// <summary>
    /// The attribute applies to both fields, so Unity serializes them even though they are private.
    /// </summary>
    [UnityEngine.SerializeField]
    int _node1, _node2;

	#region constructor
	public Edge(int node1, int node2)
	{
        this._node1 = node1;
        this._node2 = node2;
	}
	#endregion


    #region properties
    public int Node1
	{
		get
		{
			return this._node1;
		}

        set
        {
            this._node1 = value;
        }
	}

    public int Node2
	{
		get
		{
			return this._node2;
		}

        set
        {
            this._node2 = value;
        }
	}
    #endregion

    #region object overrides
    /// <summary>
    /// Checks if two edges are equal, regardless of order
    /// </summary>
    public override bool Equals(object otherEdge)
    {
        if (otherEdge is Edge)
        {
            // Unboxes and forwards to the typed overload; null or any other type gives false.
            return Equals((Edge)otherEdge);
        }
        return false;
    }

    public bool Equals(Edge otherEdge)
    {
        // Checks the stored order, then the swapped order, so Edge(1,2) equals Edge(2,1).
        if (_node1 == otherEdge._node1 &&
            _node2 == otherEdge._node2)
        {
            return true;
        }
        else if (_node1 == otherEdge._node2 &&
            _node2 == otherEdge._node1)
        {
            return true;
        }
        
		return false;
    }
    
    public override int GetHashCode()
    {
        int node1 = _node1;
        int node2 = _node2;
        // Puts the smaller id first so swapped edges hash alike, matching Equals: (5,3) and (3,5)
        // both give 3*1000000+5 = 3000005.
        if (_node1 > _node2)
        {
            node1 = _node2;
            node2 = _node1;
        }
        return node1 * 1000000 + node2;
    }
    #endregion

    #region logic operations
    public static bool operator ==(Edge edge1, Edge edge2)
    {
        return edge1.Equals(edge2);
    }
    
	public static bool operator !=(Edge edge1, Edge edge2)
    {
        return !edge1.Equals(edge2);
    }
    #endregion
}
