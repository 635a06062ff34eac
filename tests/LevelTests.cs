/*
 * Drives a fresh GameRun per test to check the level's spawners and moving obstacles. Touch puts
 * the player on a trigger line, a coin or an enemy, and Track steps frames while sampling a
 * position. ActiveBlocks lists the pool's active blocks sorted by height, so index 0 is the
 * lowest. Motion tests first Place a pooled block at x 0 and a known height, then read positions
 * relative to it.
 */
using System.Collections.Generic;
using System.Linq;
using JumpUp;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        [Fact]
        public void ObstaclesLineAddsBlockAboveLastByScoreTier()
        {
            using (GameRun game = new GameRun())
            {
                Transform line = GameRun.Find("LineObstaclesCollide").transform;
                Assert.Equal(6f, GameRun.ActiveBlocks.Single().position.y);
                Assert.Equal(3f, line.position.y);

                // A trigger at score 7 adds a BlockMiddle one block height above the last, 6 + 6 =
                // 12, and lifts the line from 3 to 6.
                GameRun.Manager.Score = 7;
                GameRun.Touch(line.position);
                Assert.Equal(6f, line.position.y);
                Assert.Equal(12f, GameRun.ActiveBlocks[1].position.y);
                Assert.Equal(6f, GameRun.ActiveBlocks[0].position.y);
                Assert.StartsWith("BlockMiddle", GameRun.ActiveBlocks[1].name);

                // Score 71 gives a BlockHard at index 2. With 7 giving BlockMiddle and 6 giving
                // BlockLight, the tier bounds lie between those scores.
                GameRun.Manager.Score = 71;
                GameRun.Touch(line.position);
                Assert.StartsWith("BlockHard", GameRun.ActiveBlocks[2].name);

                // Three at most: the next two lines add none.
                GameRun.Manager.Score = 6;
                GameRun.Touch(line.position);
                GameRun.Touch(line.position);
                Assert.Equal(3, GameRun.ActiveBlocks.Count);

                // A block height above the lowest block's centre, it goes back to the pool as the
                // next one comes.
                GameRun.Touch(line.position);
                // Trace: the blocks were at 6, 12 and 18. The new one lands at 24, the one at 6
                // leaves, and score 6 makes it a BlockLight.
                Assert.Equal(new[] { 12f, 18f, 24f }, GameRun.ActiveBlocks.Select(t => t.position.y));
                Assert.StartsWith("BlockLight", GameRun.ActiveBlocks[2].name);
            }
        }

        [Fact]
        public void CloudLineMovesLowestCloudAboveHighest()
        {
            using (GameRun game = new GameRun())
            {
                Transform line = GameRun.Find("LineCloudCollide").transform;
                // Each trigger expects the lowest cloud to move above the highest: first Cloud1 to
                // (-2.4, 13), then Cloud2 to (2.4, 15), two units higher.
                GameRun.Touch(line.position);
                Assert.Equal(new Vector3(-2.4f, 13, 0), GameRun.Find("Cloud1").transform.position);
                Assert.Equal(4f, line.position.y);
                GameRun.Touch(line.position);
                Assert.Equal(new Vector3(2.4f, 15, 0), GameRun.Find("Cloud2").transform.position);
            }
        }

        [Fact]
        public void CoinIsCountedSavedHiddenAndBackAfterRestart()
        {
            using (GameRun game = new GameRun())
            {
                Transform coin = GameRun.Below(GameRun.ActiveBlocks[0]).First(t => t.name == "Coin");
                GameRun.Touch(coin.position);
                game.Do("wait 0.1");
                Assert.Equal("1", game.Screen["TextCoins"]);
                Assert.Equal(1, PlayerPrefs.GetInt("CoinsAmount"));
                Assert.Equal(0f, coin.GetComponent<SpriteRenderer>().color.a);
                Assert.Contains("Sound Coin", game.Log);
                // Stepping off to y -3 and back onto the hidden coin must not count it again.
                GameRun.Touch(new Vector3(0, -3, 0));
                GameRun.Touch(coin.position);
                Assert.Equal(1, PlayerPrefs.GetInt("CoinsAmount"));

                // Restarting from the end menu must show the coin again and turn its collider back
                // on.
                game.EndMenu();
                game.Do("click BtnPlay");
                Assert.Equal(1f, coin.GetComponent<SpriteRenderer>().color.a);
                Assert.True(coin.GetComponent<CircleCollider2D>().enabled);
            }
        }

        [Fact]
        public void CoinComesBackOncePlayerIsFiveDeltaInitAbove()
        {
            using (GameRun game = new GameRun())
            {
                Transform coin = GameRun.Below(GameRun.ActiveBlocks[0]).First(t => t.name == "Coin");
                GameRun.Touch(coin.position);
                // The coin stays hidden until the player is more than 15 above it: 14.9 keeps
                // alpha at 0, and 15.1 brings it back to 1.
                GameRun.Touch(coin.position + new Vector3(0, 14.9f, 0));
                Assert.Equal(0f, coin.GetComponent<SpriteRenderer>().color.a);
                GameRun.Touch(coin.position + new Vector3(0, 15.1f, 0));
                Assert.Equal(1f, coin.GetComponent<SpriteRenderer>().color.a);
            }
        }

        /// <summary>
        /// Takes one sample after each Engine.Frame, seconds × 60 in all, so 4 seconds gives 240
        /// samples.
        /// </summary>
        static List<Vector3> Track(Transform moving, float seconds)
        {
            List<Vector3> positions = new List<Vector3>();
            for (int frame = 0; frame < seconds * 60; frame++)
            {
                Engine.Frame();
                positions.Add(moving.position);
            }
            return positions;
        }

        [Fact]
        public void MoveXTurnsAtCloudOnLeadingSideOnly()
        {
            using (GameRun game = new GameRun())
            {
                Transform enemy = GameRun.In(GameRun.Place("BlockLight1", 4), "EnemyX");
                // Starting at x -1.6, the enemy must be past -1.5 by frame 30. It must then peak
                // between 1.4 and 1.6 and head back by more than a unit.
                enemy.position = new Vector3(-1.6f, 5, 0);
                List<float> x = Track(enemy, 4).Select(p => p.x).ToList();
                Assert.True(x[30] > -1.5f);
                Assert.InRange(x.Max(), 1.4f, 1.6f);
                Assert.True(x.Last() < x.Max() - 1);
            }
        }

        [Fact]
        public void MoveYTravelsBetweenStartAndEnd()
        {
            using (GameRun game = new GameRun())
            {
                // Subtracting the block height 4 makes the samples relative to the block. After
                // first reaching the bottom, the enemy must later reach the top again.
                List<float> y = Track(GameRun.In(GameRun.Place("BlockLight3", 4), "EnemyY"), 10).Select(p => p.y - 4).ToList();
                Assert.InRange(y.Min(), -1.65f, -1.5f);
                Assert.InRange(y.Max(), 1.5f, 1.65f);
                int end = y.FindIndex(v => v <= -1.5f);
                Assert.True(end > 0 && y.Skip(end).Any(v => v >= 1.5f));
            }
        }

        [Fact]
        public void MoveByPathGoesBackAndForthOrRound()
        {
            using (GameRun game = new GameRun())
            {
                List<Vector3> open = Track(GameRun.In(GameRun.Place("BlockMiddle1", 4), "EnemyPath"), 4);
                // The open path reverses at its ends (2, 3, 2, 1), while the loop goes on from
                // Point4 to Point1.
                Assert.Equal(new[] { "Point2", "Point3", "Point2", "Point1", "Point2" }, Visits(open, GameRun.Find("BlockMiddle1").transform).Take(5));

                List<Vector3> round = Track(GameRun.In(GameRun.Place("BlockMiddle2", 10), "EnemyPathLoop"), 4);
                Assert.Equal(new[] { "Point2", "Point3", "Point4", "Point1", "Point2" }, Visits(round, GameRun.Find("BlockMiddle2").transform).Take(5));
            }
        }

        // The path points passed through, in order, named by the first point at that place.
        static IEnumerable<string> Visits(List<Vector3> positions, Transform block)
        {
            string last = null;
            foreach (Vector3 position in positions)
            {
                // Uses exact x and y equality, so only frames standing on a point count, and
                // repeated frames at one point yield a single name. Only the block's direct
                // children are searched.
                Transform point = block.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("Point") && t.position.x == position.x && t.position.y == position.y);
                if (point != null && point.name != last)
                {
                    last = point.name;
                    yield return last;
                }
            }
        }

        [Fact]
        public void MoveAroundItSelfCirclesItsPivot()
        {
            using (GameRun game = new GameRun())
            {
                Transform enemy = GameRun.In(GameRun.Place("BlockMiddle3", 4), "EnemyAround");
                // The pivot is read after all 60 frames, so every sample is measured against its
                // final position. Each sample must lie 1.2 from it, and the last one straight
                // above it, to one decimal.
                List<Vector3> circle = Track(enemy, 1).Select(p => p - GameRun.In(GameRun.Find("BlockMiddle3").transform, "Pivot").position).ToList();
                Assert.All(circle, p => Assert.Equal(1.2f, p.magnitude, 3));
                Assert.Equal(0f, circle.Last().x, 1);
                Assert.Equal(1.2f, circle.Last().y, 1);
            }
        }

        [Fact]
        public void MovePendulumSwingsBetweenPlusAndMinusAngle()
        {
            using (GameRun game = new GameRun())
            {
                Transform pendulum = GameRun.In(GameRun.Place("BlockHard1", 4), "Pendulum");
                List<float> angles = new List<float>();
                List<float> x = new List<float>();
                for (int frame = 0; frame < 200; frame++)
                {
                    Engine.Frame();
                    float z = pendulum.eulerAngles.z;
                    // Maps 0..360 to -180..180, so 315 becomes -45.
                    angles.Add(z > 180 ? z - 360 : z);
                    x.Add(GameRun.In(pendulum, "EnemyPendulum").position.x);
                }
                // Precision 0 rounds to whole degrees. The ±1.41 bounds are what a bob 2 units
                // from a pivot at x 0 reaches at 45°, since 2 × sin 45° ≈ 1.414.
                Assert.Equal(45f, angles.Max(), 0);
                Assert.Equal(-45f, angles.Min(), 0);
                Assert.Equal(-1.41f, x.Min(), 1);
                Assert.Equal(1.41f, x.Max(), 1);
            }
        }
    }
}
