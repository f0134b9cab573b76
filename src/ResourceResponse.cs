/// <summary>
/// Holds one resource's bytes together with the key that identifies it. Each constructor fills only
/// its own key fields, so the other keys stay at 0 for index and type, or null for name.
/// </summary>
public class ResourceResponse
{
    public int index;
    public byte[] data;
    public int type;
    public string name;

    public ResourceResponse(int index_in, byte[] data_in)
    {
        index = index_in;
        data = data_in;
    }

    public ResourceResponse(int index_in, int type_in, byte[] data_in)
    {
        index = index_in;
        type = type_in;
        data = data_in;
    }

    public ResourceResponse(string name_in, byte[] data_in)
    {
        name = name_in;
        data = data_in;
    }
}
