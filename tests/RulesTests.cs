/*
 * Tests Edge equality, which ignores direction, and Graph.connected, which follows a connection
 * only from the node that lists it. Also tests that duplicate node ids are rejected. The assembly
 * attribute turns off parallel runs, since GameTests share the engine's static scene lists.
 */
using System;
using System.Collections.Generic;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    static NodeDefinition Definition(int id, params int[] connections)
    {
        return new NodeDefinition { Id = id, Connecions = new List<int>(connections) };
    }

    [Fact]
    public void ReversedEdgeIsEqualAndHashesTheSame()
    {
        Assert.True(new Edge(7, 3) == new Edge(3, 7));
        Assert.Equal(new Edge(3, 7).GetHashCode(), new Edge(7, 3).GetHashCode());
        Assert.True(new Edge(3, 7) != new Edge(3, 8));
    }

    [Fact]
    public void ConnectedFollowsOnlyTheListedConnections()
    {
        Graph graph = new Graph(new List<NodeDefinition> { Definition(0, 1), Definition(1) });

        Assert.True(graph.connected(0, 1));
        // Only node 0 lists the link, so asking from node 1 gives false.
        Assert.False(graph.connected(1, 0));
        Assert.Throws<ArgumentException>(() => graph.connected(2, 0));
    }

    [Fact]
    public void DuplicateNodeIdThrows()
    {
        Assert.Throws<ArgumentException>(() => new Graph(new List<NodeDefinition> { Definition(0), Definition(0) }));
    }
}
