/*
 * Keeps the player's progress in one static instance and persists it as four JSON lines under the
 * persistent data path: an integer settings map, owned characters, owned themes and scores. Create
 * must run before Instance is used; it loads the file or writes a fresh default one. Callers
 * change fields through the helper methods and then call Save, which rewrites the whole file; a
 * read or write error deletes the file instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

//本地保存的玩家数据
public class PlayerJson
{

    protected static PlayerJson m_Instance;
    // 单例
    public static PlayerJson Instance { get { return m_Instance; } }
    //存储游戏数据json文档的地址
    protected string saveFile = string.Empty;
    // 用户所拥有的角色
    public List<string> characters = new List<string>();
    // 用户所拥有的主题
    public List<string> themes = new List<string>();
    // 玩家最佳成绩
    public List<int> scoreList = new List<int>();
    //储存从Json当中读取出的数据
    public Dictionary<string, int> JsonDict = new Dictionary<string, int>();
    //玩家正在使用的角色
    public int usedCharacter { get; set; }
    //玩家正在使用的主题
    public int usedTheme { get; set; }
    //玩家所拥有的金币数量
    public int energy { get; set; }
    //设置音量
    public int volume { get; set; }
    //设置震动
    public int vibrate { get; set; }

    //文件创建
    public static void Create()
    {
        if (m_Instance == null)
        {
            m_Instance = new PlayerJson();
        }

        // The path is set on every Create call, so a second call reads the file again into the
        // existing object, and its lists are merged rather than replaced because Read skips
        // entries already held.
        m_Instance.saveFile = Application.persistentDataPath + "/save.json";
        Debug.Log("Json文件路径"+ m_Instance.saveFile);
        //数据存储于persistentDataPath/save.json
        if (File.Exists(m_Instance.saveFile))
        {
            m_Instance.Read();
        }
        else
        {
            // With no file, NewSave fills defaults and tries to write them at once.
            NewSave();
        }
    }
    //新作成ファイルのためのinstance
    public static void NewSave()
    {

        // Clearing first lets NewSave reset an instance that already holds data, since
        // Dictionary.Add throws on an existing key.
        m_Instance.JsonDict.Clear();
        m_Instance.themes.Clear();
        m_Instance.characters.Clear();
        m_Instance.scoreList.Clear();
        m_Instance.energy = 0;

        // Keys go in as energy, usedCharacter, usedTheme, volume, vibrate; Read takes the values
        // back by position 0 to 4, so this order must not change.
        m_Instance.JsonDict.Add("energy", m_Instance.energy);
        m_Instance.usedCharacter = 0;
        m_Instance.JsonDict.Add("usedCharacter", m_Instance.usedCharacter);
        m_Instance.usedTheme = 0;
        m_Instance.JsonDict.Add("usedTheme", m_Instance.usedTheme);
        m_Instance.volume = 1;
        m_Instance.JsonDict.Add("volume", m_Instance.volume);
        m_Instance.vibrate = 1;
        m_Instance.JsonDict.Add("vibrate", m_Instance.vibrate);
        // Defaults are one starting character, one starting theme and a best score of 0, which
        // keeps GetBestScore from indexing an empty list.
        m_Instance.characters.Add("Shield 1");
        m_Instance.themes.Add("theme 1");
        m_Instance.scoreList.Add(0);
		
		//ファイル書き出し
        m_Instance.Save();
    }
    //ファイル書き出し処理
    public void Save()
    {
		// The five IntDataCheck calls copy the properties into JsonDict, adding any missing key;
		// after a Read JsonDict is empty, so these calls rebuild it in the same key order.
		try
        {
            //データの保存
            IntDataCheck(JsonDict, "energy", energy);
            IntDataCheck(JsonDict, "usedCharacter", usedCharacter);
            IntDataCheck(JsonDict, "usedTheme", usedTheme);
            IntDataCheck(JsonDict, "volume", volume);
            IntDataCheck(JsonDict, "vibrate", vibrate);

			//IDictionaryオブジェクトをJSON文で返す
            string dictjsonStr = JsonMapper.ToJson(JsonDict);
            // Each collection is serialized separately so the file holds one JSON value per line,
            // the layout Read expects from ReadLine.
            string charasjsonStr = JsonMapper.ToJson(characters);
            string themesjsonStr = JsonMapper.ToJson(themes);
            string scorejsonStr = JsonMapper.ToJson(scoreList);
			//写入
            using (FileStream stream = new FileStream(saveFile, FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.WriteLine(dictjsonStr);
                    writer.WriteLine(charasjsonStr);
                    writer.WriteLine(themesjsonStr);
                    writer.WriteLine(scorejsonStr);

                }

            }

        }
        catch (Exception e)
        {
            // Any failure while writing deletes the save file, so the next Create starts from
            // defaults.
            ClearSave();
            UnityEngine.Debug.LogError(e.Message + "文件写入时出错，删除json数据");
        }
    }

    //ファイル読み込み処理

    public void Read()
    {
        try
        {
            string dictjsonFile = null;
            JsonData dictjsonData = null;

            string charasjsonFile = null;
            JsonData charasjsonData = null;

            string themesjsonFile = null;
            JsonData themesjsonData = null;

            string scorejsonFile = null;
            JsonData scorejsonData = null;
			//讀込み
            using (FileStream stream = new FileStream(saveFile, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    dictjsonFile = reader.ReadLine();
                    dictjsonData = JsonMapper.ToObject(dictjsonFile);
                    // Values are read by index, not by key; a file with the settings in another
                    // order loads them into the wrong properties.
                    energy = int.Parse(dictjsonData[0].ToString());
                    usedCharacter = int.Parse(dictjsonData[1].ToString());
                    usedTheme = int.Parse(dictjsonData[2].ToString());
                    volume = int.Parse(dictjsonData[3].ToString());
                    vibrate = int.Parse(dictjsonData[4].ToString());
                    //解析Player所拥有的角色

                    charasjsonFile = reader.ReadLine();
                    charasjsonData = JsonMapper.ToObject(charasjsonFile);
                    for (int i = 0; i < charasjsonData.Count; i++)
                    {
                        // Entries already in the list are skipped, so reading into an instance
                        // that already has data merges without duplicates; scores below are
                        // handled the same way.
                        if (!characters.Contains(charasjsonData[i].ToString()))
                        {
                            characters.Add(charasjsonData[i].ToString());
                        }
                        else
                        {
                            Debug.Log("已经拥有角色" + charasjsonData[i].ToString());
                        }
                    }

                    //解析Player所拥有的主题

                    themesjsonFile = reader.ReadLine();
                    themesjsonData = JsonMapper.ToObject(themesjsonFile);
                    for (int i = 0; i < themesjsonData.Count; i++)
                    {
                        if (!themes.Contains(themesjsonData[i].ToString()))
                        {
                            themes.Add(themesjsonData[i].ToString());
                        }
                        else
                        {
                            Debug.Log("已经拥有主题" + themesjsonData[i].ToString());
                        }
                    }

                    //解析Player所拥有的最佳成绩

                    scorejsonFile = reader.ReadLine();
                    scorejsonData = JsonMapper.ToObject(scorejsonFile);
                    for (int i = 0; i < scorejsonData.Count; i++)
                    {
                        if (!scoreList.Contains(int.Parse(scorejsonData[i].ToString())))
                        {
                            scoreList.Add(int.Parse(scorejsonData[i].ToString()));
                        }
                        else
                        {
                            Debug.Log("已经拥有分数" + scorejsonData[i].ToString());
                        }
                    }


                }
            }

        }
        catch (Exception e)
        {
            // Bad JSON or a non-integer value lands here and deletes the file; fields set before
            // the failure keep their new values.
            ClearSave();
            UnityEngine.Debug.LogError(e.Message + "文件读取时出错，删除json数据");
        }
    }
    
    //整数型のデーターチェック
    void IntDataCheck(Dictionary<string, int> dict, string name, int target)
    {
        // Updates an existing key or adds a new one, so Save works whether JsonDict was filled by
        // NewSave or left empty after Read.
        if (dict.ContainsKey(name))
        {
            dict[name] = target;
        }
        else
        {
            dict.Add(name, target);
        }
    }
    //セーブデータを削除する機能
    void ClearSave()
    {
        // Builds the path the same way Create builds saveFile.
        File.Delete(Application.persistentDataPath + "/save.json");
    }
    //最高スコアを取得
    public int GetBestScore()
    {
        // Sorts scoreList in place, highest first, so index 0 is the best score: 3, 10, 7 becomes
        // 10, 7, 3 and returns 10. The list must not be empty.
        scoreList.Sort(delegate (int x, int y)
        {
            return y.CompareTo(x);
        });
        return (scoreList)[0];
    }
    //插入不相同的数据
    public void InsertScore(int score)
    {
        // A score already in the list is only logged, so each value appears once.
        if (!scoreList.Contains(score))
        {
            scoreList.Add(score);
        }
        else
        {
            Debug.Log("已经有相同的分数  : " + score);
        }
    }

    //エナジー(Plus,Minus）操作ための機能
    public void AddEnergy(int num = 1)
    {
        energy += num;
    }
    void SubEnergy(int num = 1)
    {
        energy -= num;
    }
    /// <summary>
    /// Checks and spends in one call: with energy 5, a cost of 3 returns true and leaves 2, while a
    /// cost of 6 returns false and leaves 5.
    /// </summary>
    public bool isEnoughEnergy(int num)
    {
        if (energy >= num)
        {
            SubEnergy(num);
            return true;
        }
        else
        {
            return false;
        }
    }
    //キャラクターを追加
    public void AddCharacter(string name)
    {
        characters.Add(name);
    }
    //テーマを追加
    public void AddTheme(string name)
    {
        themes.Add(name);
    }
    //音量（ON/OFF）
    public void OpenVolume()
    {
        volume = 1;
    }
    public void CloseVolume()
    {
        volume = 0;
    }
    //振動（ON/OFF）
    public void OpenVibrate()
    {
        vibrate = 1;
    }
    public void CloseVibrate()
    {
        vibrate = 0;
    }
    //ボリューム(ON)
    public bool isOpenVolume()
    {
        // Any value of 1 or more counts as on; OpenVolume and CloseVolume store only 1 and 0.
        if (volume >= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    //バイブ(ON)
    public bool isOpenVibrate()
    {
        if (vibrate >= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
