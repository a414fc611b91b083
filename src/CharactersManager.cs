/*
 * Keeps the scene's character list behind a static instance that is set in Awake, so callers must
 * run after Awake. SetupCharacter shows only the character at the given index and hides the rest.
 * GetCharacter returns the entry at that index, or logs an error and returns null when the list is
 * empty or the index is out of range.
 */
using UnityEngine;

public class CharactersManager : MonoBehaviour
{
    protected static CharactersManager m_instance;
    public static CharactersManager instance
    {
        get
        {
            return m_instance;
        }
    }

    public Characters[] characters;
	void Awake ()
    {
        m_instance = this;
	}
	
    public void SetupCharacter( int usedCharacter  )
    {
        if( characters.Length <= 0 )
        {
            return;
        }

        for( int i = 0; i < characters.Length; ++i )
        {
            // An out-of-range index, such as -1, hides every character.
            characters[i].gameObject.SetActive( i == usedCharacter);
        }
    }

    public Characters GetCharacter( int usedCharacter )
    {
        if( characters.Length <= 0 )
        {
            Debug.LogError( "角色列表为空" );
            return null;
        }

        Characters character = null;
        for( int i = 0; i < characters.Length; ++i )
        {
            if( i == usedCharacter)
            {
                character = characters[i];
                return character;
            }
        }
        Debug.LogError("不存在这个角色");

        return null;
    }
}
