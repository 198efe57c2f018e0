/*
 * Holds shared tuning values for obstacle directions, ground and car sizes, speed and turn
 * timings, level count, ad spacing and the living and obstacle ranges.
 */
using UnityEngine;

public class Constants : MonoBehaviour {
    //OBSTACLE DIRECTION
    public const int NONE = -1;
    /// <summary>
    /// Directions are angles in steps of 90 degrees, and NONE (-1) means no direction.
    /// </summary>
    public const int LeftUp = 0;
    public const int RightUp = 90;
    public const int LeftDown = 180;
    public const int RightDown = 270;

    //Ground
    public const float GroundWidth = 1.4f;
    public const float GroundScaleWidth = 1f;
    
    //Car
    public const float WidthMargin = 0.4f;
    public const int ForwardLimit = 30;
    public const int BackLimit = 10;
    public const float CrossSecMin = 0.8f;
    public const float CrossSecMax = 0.1f;
    public const float TurnSecMin = 0.5f;
    public const float TurnAfterSecMin = 0.4f;
    public const float TurnSpeedMin = 4f;
    public const float TurnSecMax = 0.1f;
    public const float TurnAfterSecMax = 0.2f;
    public const float TurnSpeedMax = 0f;
    public const float SpeedMin = 3f;
    public const float SpeedMax = 5f;
    public const float LevelCount = 8f;
    /// <summary>
    /// AdTerm is a static field rather than a const, so other code can change it while the game
    /// runs.
    /// </summary>
    public static int AdTerm = 3;
    //Top-down Obstacle
    public const int LivingMin = 2;
    /// <summary>
    /// The living and obstacle counts both range from 2 to 11.
    /// </summary>
    public const int LivingMax = 11;
    public const int ObstacleMin = 2;
    public const int ObstacleMax = 11;

    public const int SpeedUpCount = 30;
    public const int AdFree = 200;
}
