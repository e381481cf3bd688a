//게임 전체에서 쓰는 열거형과 델리게이트

public enum Player { Player1 = 0, Player2 = 1, Blue = 1 }

public enum BallType { Ball_01_Normal = 0, Ball_02_Blue, Ball_03_Red, Ball_04_Yellow }

//스테이지 칸 = type * 100 + 숫자
public enum BlockType
{
    /// <summary>
    /// Numbered 1 to 10, so by the cell rule above Block_07_Coin with 3 is stored as 703.
    /// </summary>
    Block_01_Normal = 1, Block_02_Number, Block_03_Indestructible, Block_04_NonPenetrationg, Block_05_Blue,
    Block_06_Red, Block_07_Coin, Block_08_Star, Block_09_Ball, Block_10_RandomItem
}

public enum ColliderType { Top, Left, Bottom, Right, None }

public enum FenceDir { Left, Right, Top, Bottom }

public enum SoundType { BlockSound, BlockIndestructibleSound, BallCreateSound, CountDown, GameStartSound, BlockOut, BallLevelUpSound, BarSound }

public enum PlayerOption { barOneSecondAdd, barMaxDistance, barDurationTime, barArea, ballMaxCount }

public delegate void BallOutCheck(CBall ball, Player winPlayer);
public delegate void BarOutCheck(CBar bar);
public delegate void SetCoinUi(int coin);
public delegate void SetPlayPointUi(int playPoint, int nextPlayPoint);
public delegate void AdComplete(bool doubleCoin, int getCoin);
