/// <summary>
/// Name and description keys of a note. Two notes with the same keys are equal, so showing the
/// same note again is recognised as a repeat.
/// </summary>
public class ItemDes
{
    public string nameKey;
    public string desKey;

    public ItemDes(string nameKey, string desKey)
    {
        this.nameKey = nameKey;
        this.desKey = desKey;
    }

    public override bool Equals(object obj)
    {
        var other = obj as ItemDes;
        return other != null && other.nameKey == nameKey && other.desKey == desKey;
    }

    public override int GetHashCode()
    {
        return (nameKey ?? string.Empty).GetHashCode() * 31 + (desKey ?? string.Empty).GetHashCode();
    }
}
