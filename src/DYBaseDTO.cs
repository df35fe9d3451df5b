/*
 * Base class that gives every DTO here DataVersion, Version, GameVersion and a UID string.
 */
using System;


public class DYBaseDTO
{
    public int DataVersion = 0;
    public int Version = -1;
    public int GameVersion = -1;
    public string UID =  string.Empty;
    public DYBaseDTO()
    {

    }
}
