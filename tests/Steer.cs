using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays a run frame by frame as a player would: turns on reaching each bend tile, and changes
/// lane ahead of an obstacle in the car's lane, or (hunting) towards a pedestrian, when the other
/// lane is clear of obstacles.
/// </summary>
static class Steer
{
    /// <summary>Bends turned at in the last Run.</summary>
    public static int Bends;

    static bool Bend(GroundManager t) { return t.transform.GetChild(0).name == "ground2"; }

    /// <summary>An obstacle, or a pedestrian not crushed, in that lane (true: right) of the tile.</summary>
    static bool In(GroundManager t, string tag, bool right)
    {
        return Enumerable.Range(0, t.transform.childCount).Select(t.transform.GetChild).Any(c => c.CompareTag(tag)
            && (c.localPosition.x > 0) == right && (tag != "human" || c.GetChild(0).gameObject.activeSelf));
    }

    /// <summary>Runs up to that many seconds, until the run ends or until() holds.</summary>
    public static void Run(float seconds, Func<bool> until = null, bool hunt = true)
    {
        GameController gc = TestHost.Script<GameController>();
        int turnedAt = -1;
        float crossed = -99;
        Bends = 0;
        for (int f = 0; f < seconds * 30 && !gc.gameOver && (until == null || !until()); f++)
        {
            int cur = gc.currentGroundCount;
            // The car's tile and the next ones, up to a bend not yet turned at.
            var ahead = Host.Tiles().Where(t => int.Parse(t.name) >= cur).Take(4).TakeWhile(t => !Bend(t) || t.name == turnedAt.ToString()).ToList();
            bool lane = gc.crossDirection;
            GroundManager here = Host.Tiles().FirstOrDefault(t => t.name == cur.ToString());
            if (here != null && Bend(here) && turnedAt != cur)
            {
                TestHost.Do("press TurnPlayer");
                turnedAt = cur;
                Bends++;
            }
            else if (ahead.Count >= 3 && f - crossed > gc.CrossSec * 30 + 2 && !ahead.Any(t => In(t, "obstacle", !lane))
                && ahead.Skip(1).Take(2).Any(t => In(t, "obstacle", lane) || hunt && In(t, "human", !lane)))
            {
                TestHost.Do("press CrossPlayer");
                crossed = f;
            }
            else Engine.Frame();
        }
    }
}
