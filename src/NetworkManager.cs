/*
 * Sends game requests to the server and copies the replies into DataManager. Each public method
 * starts a coroutine that waits on a WWW request. On an error it restores some UI or does nothing.
 * On success it parses the reply as a JSON array read by position: slot 0 goes to Id, 3 to gold, 4
 * to cars as a comma-separated list and 5 to highScroe. Login loads the "game" scene after storing
 * the player. Result and purchase replies refresh DataManager and then call back into GameManager.
 * The chart request is a GET whose reply starts with the player's rank in brackets, followed by a
 * JSON array of rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;


public class NetworkManager : MonoSingleton<NetworkManager>
{
    public string serverurl = "http://203.0.113.10:80";

    IEnumerator SendLogin(string _url, string _JsonData)
    {
        // Giving WWW a body makes it send a POST with the UTF-8 JSON as payload.
        WWW getData = new WWW(_url, Encoding.UTF8.GetBytes(_JsonData));
        print("Login urlOK" + _url);
        yield return getData;
        if (getData.error != null)
        {
            Debug.Log(getData.error);
            // The login screen is found by a type search, so a LoginManager must exist in the
            // current scene; its success object is hidden and the failure button shown.
            LoginManager login = FindObjectOfType<LoginManager>();
            login.loginSuccess.gameObject.SetActive(false);
            login.loginFail.gameObject.SetActive(true);
        }
        else
        {
            //获取原始数据，服务器返回的数据。				
            string jsonText = getData.text;
            ArrayList jsonArr = MiniJSON.jsonDecode(jsonText) as ArrayList; //解析成ArraList

            MonoSingleton<DataManager>.Instance.Id = int.Parse(jsonArr[0].ToString());
            MonoSingleton<DataManager>.Instance.gold = int.Parse(jsonArr[3].ToString());
            // A fresh list replaces any earlier ownership data; purchases later clear and refill
            // this same list.
            MonoSingleton<DataManager>.Instance.cars = new List<int>();
            // Example: "0,2,5" yields car ids 0, 2 and 5; every piece must parse as an int, or
            // int.Parse throws.
            string[] cars = jsonArr[4].ToString().Split(',');
            for (int i = 0; i < cars.Length; ++i)
            {
                MonoSingleton<DataManager>.Instance.cars.Add(int.Parse(cars[i]));
            }
            MonoSingleton<DataManager>.Instance.highScroe = float.Parse(jsonArr[5].ToString());
            // load 
            AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("game");
            yield return ao;
            
        }
    }

    public void OnGameResult(float _Dis,int _AddCoin)
    {
        Hashtable hash = new Hashtable();
        // Id comes from the login reply, so this call depends on a completed Login.
        hash["Id"] = MonoSingleton<DataManager>.Instance.Id ;
        hash["Dis"] = _Dis ;
        hash["AddCoin"] = _AddCoin;

        string SendData = MiniJSON.jsonEncode(hash);
        StartCoroutine(SendGameResult(serverurl + "/gameResult", SendData));
    }

    IEnumerator SendGameResult(string _url, string _JsonData)
    {
        WWW getData = new WWW(_url, Encoding.UTF8.GetBytes(_JsonData));
        yield return getData;
        // On error nothing is updated and OnResetGame is not called.
        if (getData.error != null)
        {
        }
        else
        {
            //获取原始数据，服务器返回的数据。				
            string jsonText = getData.text;
            ArrayList jsonArr = MiniJSON.jsonDecode(jsonText) as ArrayList; //解析成ArraList
            // Same positional layout as the login reply; only high score and gold are refreshed
            // before the game resets.
            MonoSingleton<DataManager>.Instance.highScroe = float.Parse(jsonArr[5].ToString());
            MonoSingleton<DataManager>.Instance.gold = int.Parse(jsonArr[3].ToString());
            MonoSingleton<GameManager>.Instance.OnResetGame();
        }
    }

    public void Login()
    {
        StartCoroutine(SendLogin(serverurl + "/login", GetLoginInfoJson()));
    }

    string GetLoginInfoJson()
    {
        Hashtable hash = new Hashtable();
        hash["ReqId"] = MonoSingleton<DataManager>.Instance.resId;
        hash["NickName"] = MonoSingleton<DataManager>.Instance.playerName;
        hash["HeadImgUrl"] = MonoSingleton<DataManager>.Instance.headimgurl;
        string sendData = MiniJSON.jsonEncode(hash);
        return sendData;
    }

    public void BuyToy()
    {
        Hashtable hash = new Hashtable();
        hash["Id"] = MonoSingleton<DataManager>.Instance.Id;
        // Sends the toy GameManager currently holds, which ToyList updates as the player browses,
        // along with its price.
        hash["ToyId"] = MonoSingleton<GameManager>.Instance.curToy.Id;
        hash["ToyCoin"] = MonoSingleton<GameManager>.Instance.curToy.gold;

        string SendData = MiniJSON.jsonEncode(hash);
        StartCoroutine(SendBuyToy(serverurl + "/buycar", SendData));
    }

    IEnumerator SendBuyToy(string _url, string _JsonData)
    {
        WWW getData = new WWW(_url, Encoding.UTF8.GetBytes(_JsonData));

        yield return getData;
        if (getData.error != null)
        {
            // On error only the purchase dialog background is hidden, and gold and cars stay
            // unchanged.
            MonoSingleton<GameManager>.Instance.mainUI.buy_bg.gameObject.SetActive(false);
        }
        else
        {
            //获取原始数据，服务器返回的数据。				
            string jsonText = getData.text;

            ArrayList jsonArr = MiniJSON.jsonDecode(jsonText) as ArrayList; //解析成ArraList
            MonoSingleton<DataManager>.Instance.cars.Clear();
            string[] cars = jsonArr[4].ToString().Split(',');
            for (int i = 0; i < cars.Length; ++i)
            {
                MonoSingleton<DataManager>.Instance.cars.Add(int.Parse(cars[i]));
            }
            
            MonoSingleton<DataManager>.Instance.gold = int.Parse(jsonArr[3].ToString());
            MonoSingleton<GameManager>.Instance.OnBuyCar();
        }
    }

    public void OpenChart()
    {
        StartCoroutine(SendChartGet());
    }

   public IEnumerator SendChartGet()
    {
        // No body is given, so this is a GET with the player's Id appended to the path.
        WWW getData = new WWW(serverurl + "/getChart/"+ MonoSingleton<DataManager>.Instance.Id);
        yield return getData;
        if (getData.error != null)
        {
        }
        else
        {
            //获取原始数据，服务器返回的数据。				
            string returndata = getData.text;
            // Example: reply "[12][[...]]" gives idx 3, rank "12" from Substring(1, 2), and
            // "[[...]]" as the row array.
            int idx =  returndata.IndexOf("]");
            string jsondatastr = returndata.Substring(idx + 1);
            int mychart = int.Parse(returndata.Substring(1, idx - 1));
            MonoSingleton<DataManager>.Instance.myChart = mychart;

            print(mychart);

            ArrayList jsondata = MiniJSON.jsonDecode(jsondatastr) as ArrayList; //解析成ArraList
            // At most 20 rows are copied. The loop stops early at the end of the array or at the
            // first row without exactly seven fields.
            for (int i = 0; i < 20; ++i)
            {
                if (jsondata.Count <= i) break;
                ArrayList infoarry = (ArrayList)jsondata[i] ;
                if (infoarry.Count != 7) break;
                // Row layout: field 2 is the name, 5 the distance and 6 the avatar URL. A name
                // that is not a string becomes empty.
                string username = infoarry[2] as string;
                if (username == null) username = string.Empty;
                MonoSingleton<DataManager>.Instance.chartnames[i] = username;

                string disstr = infoarry[5].ToString();
                if (disstr == null) disstr = "0";
                MonoSingleton<DataManager>.Instance.chartdiss[i] = float.Parse(disstr);

                string url = infoarry[6].ToString();
                print(url);
                // Only the top three rows download avatars, each awaited before the next row is
                // read; a failed download leaves that texture slot unchanged.
                if (i < 3)
                {
                    WWW img = new WWW(url);
                    yield return img;
                    if(img.error == null)
                    {
                        MonoSingleton<DataManager>.Instance.charttexture[i] = img.texture;
                    }
                }

            }
            // The chart UI is filled only after every row and avatar has been processed.
            MonoSingleton<GameManager>.Instance.chartUI.InjectData();
        }
    }

}
