/*
 * Holds a string-keyed map of integers, created empty by the constructor.
 */
using System.Collections.Generic;

public class DYUnlockSystemShowDTO :DYBaseDTO
{
public Dictionary<string, int> UnlockSystemShowData;

public DYUnlockSystemShowDTO()
{
UnlockSystemShowData = new Dictionary<string, int>();
}
}
