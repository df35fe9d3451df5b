/*
 * Lets LitJson fill double members from numbers it reads as long; call Extend before mapping JSON.
 */
using LitJson;

public static class JsonExtend
{
    public static void Extend()
    {
        JsonMapper.RegisterImporter<long, double>(value => value);
    }
}
