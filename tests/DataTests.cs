using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Modules.App.Data.Levels;
using Modules.App.Data.Users;
using Modules.App.Extensions;
using Modules.App.Services.Client;
using Modules.App.Services.Client.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the data classes the jobs rest on: the leaderboard order, the offline buffer's file
/// and the removal of a purchase from the stack of previous ones.
/// </summary>
public class DataTests
{
    [Fact]
    public void LevelScoresSortHighestFirstAndTiesByName()
    {
        var scores = new List<LevelScore>
        {
            new LevelScore { NumberScore = 50, Friend = new Friend { Name = "A" } },
            new LevelScore { NumberScore = 80, Friend = new Friend { Name = "B" } },
            new LevelScore { NumberScore = 80, Friend = new Friend { Name = "A" } },
        };

        scores.Sort();

        Assert.Equal(new[] { "80A", "80B", "50A" }, scores.ConvertAll(s => s.NumberScore + s.Friend.Name).ToArray());
    }

    [Fact]
    public void OfflineBufferKeepsItsRecordsInOrderAcrossReopeningUntilCleared()
    {
        Application.SetPersistentDataPath(Directory.CreateTempSubdirectory().FullName);
        var buffer = new OfflineBuffer();
        buffer.Initialize();
        buffer.Push(BufferDataType.LevelResult, new[] { 3 });
        buffer.Push(BufferDataType.TutorialRecord, "t");
        buffer.Release();
        // A third record cut short, as by a write the app did not finish, is not read.
        using (var file = File.Open(Path.Combine(Application.persistentDataPath, "buffer"), FileMode.Append))
        {
            file.Write(BitConverter.GetBytes(40), 0, 4);
            file.Write(Encoding.UTF8.GetBytes("{\"type\":"), 0, 8);
        }

        buffer.Initialize();
        List<BufferDataItem> items = buffer.Read();
        Assert.Equal(new[] { BufferDataType.LevelResult, BufferDataType.TutorialRecord }, items.ConvertAll(i => i.type).ToArray());
        Assert.Equal(new[] { "[3]", "\"t\"" }, items.ConvertAll(i => i.data).ToArray());

        buffer.ClearBuffer();
        Assert.Empty(buffer.Read());
        buffer.Release();
    }

    [Fact]
    public void RemovingFromAStackTakesEveryCopyAndKeepsTheOrder()
    {
        var stack = new Stack<string>(new[] { "c", "b", "a", "b" });

        stack.RemoveObject("b");

        Assert.Equal(new[] { "a", "c" }, stack.ToArray());
    }
}
