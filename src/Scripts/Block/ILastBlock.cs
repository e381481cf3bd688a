//공이 마지막으로 부딪힌 것 (블록, 펜스, 바)
public interface ILastBlock
{
    /// <summary>
    /// CBall compares these results to skip a second hit on the same object.
    /// </summary>
    ILastBlock GetLastBlock();
}
