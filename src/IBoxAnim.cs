/// <summary>
/// Shows a box as opened or closed.
/// </summary>
public interface IBoxAnim
{
    void ChangeState(bool isOpened);
}
