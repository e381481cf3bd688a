/*
 * Holds sprites loaded from one Resources folder in a table keyed by sprite name, and returns them
 * by name, block type or ball type. A lookup returns null when nothing matches, and SpriteSetting
 * must run first to fill the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSpriteManager : MonoBehaviour
{
    public string folderName;
    public Dictionary<string, Sprite> spriteStorage = new Dictionary<string, Sprite>();

    public void SpriteSetting()
    {
        Sprite[] spriteList = Resources.LoadAll<Sprite>(folderName);

        for(int i = 0; i < spriteList.Length; i++)
        {
            // Dictionary.Add throws on a repeated name, so this fails if two sprites in the folder
            // share a name or if SpriteSetting is called a second time.
            spriteStorage.Add(spriteList[i].name, spriteList[i]);
        }
    }

    public Sprite GetSprite(string spriteName)
    {
        if (spriteStorage.ContainsKey(spriteName))
        {
            return spriteStorage[spriteName];
        }
        return null;
    }

    public Sprite GetSprite(BlockType blockType)
    {
        Sprite sprite = null;
        // Block_09_Ball never gets a sprite here; any other block type that has no entry logs its
        // enum name and returns null.
        if(blockType != BlockType.Block_09_Ball)
        {
            if (spriteStorage.ContainsKey(blockType.ToString()))
            {
                sprite = spriteStorage[blockType.ToString()];
            }
            else
            {
                Debug.Log(blockType.ToString());
            }
        }

        return sprite;
    }

    public Sprite GetSprite(BallType ballType)
    {
        Sprite sprite = null;
        if (spriteStorage.ContainsKey(ballType.ToString()))
        {
            sprite = spriteStorage[ballType.ToString()];
        }
        else
        {
            sprite = null;
        }

        return sprite;
    }
}
