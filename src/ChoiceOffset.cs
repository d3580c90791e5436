/*
 * Each frame sets the local y to minus offset times the number of newlines in the text mesh. With
 * two '\n' and offset 50, y is -100, and with no tm set, y is 0.
 */
using UnityEngine;

public class ChoiceOffset : MonoBehaviour
{
    public TextMesh tm;
    public float offset = 50f;


    void Update()
    {
        int aboveOffset = 0;
        if (tm != null)
        {
            string str = tm.text;

            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\n')
                {
                    aboveOffset++;
                }
            }

           
        }

        transform.localPosition = new Vector3(transform.localPosition.x, -(aboveOffset * offset), transform.localPosition.z);
    }
}
