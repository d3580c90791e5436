/*
 * Maps save file names to numbered storage slots.
 */
using UnityEngine;

public static class SaveUtils
{
    public static int GetSlotForFileName(string fileName)
    {
        if (fileName.Equals("GlobalFlag"))
            return 0; //Global Flags

        // SaveData3 gives (3-1)*2+1 = 5 and SaveData3Img gives 6, so each save and its image take
        // adjacent slots after slot 0. A remainder that is not an integer makes int.Parse throw.
        string tmp = fileName.Replace("SaveData", string.Empty).Replace("Img", string.Empty);
        int slot = int.Parse(tmp);
        //Slots
        slot--; //- 1
        slot *= 2; //* 2
        slot += 1; //+ 1
        if (fileName.EndsWith("Img"))
            slot += 1; //Img

        return slot;
    }

    public static int GetCloudSlotForFileName(string fileName)
    {
        if (fileName.Equals("GlobalFlag"))
            return 13; //Global Flags

        // Only SaveData is stripped here, so a name ending in Img does not parse.
        string tmp = fileName.Replace("SaveData", string.Empty);
        int slot = int.Parse(tmp);
        return slot; 
    }
}
