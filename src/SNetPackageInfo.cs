/// <summary>
/// Records a network package's type and size, stamped with the game timer's tick at construction.
/// </summary>
public struct SNetPackageInfo
{
  public ulong tick;
  public NetPackageType id;
  public int size;

  public SNetPackageInfo(NetPackageType _id, int _size)
  {
    this.tick = GameTimer.Instance.ticks;
    this.id = _id;
    this.size = _size;
  }
}
