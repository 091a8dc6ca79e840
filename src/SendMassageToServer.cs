/*
 * On each enable, posts messageText as a form to the server's message script with the player id
 * saved under arenamode_list (default -1) and a hash from OS_OnlineClass.Md5Sum that does not
 * depend on the message, then runs the request through OS_OnlineClass.ConnectingToServerProcessor
 * as a coroutine.
 */
using UnityEngine;

public class SendMassageToServer : MonoBehaviour
{

public string messageText = "enter your message!";

// Use this for initialization
void OnEnable ()
{
        SendMassageToOtherPlayers(messageText);
}

// Update is called once per frame
void Update ()
{

}

public void EditMassage()
{
}

public void SendMassageToOtherPlayers(string msg)
{
		string serverAddress = "http://game-server.example";

		string url = serverAddress + "/battlefishtd/members/writeMessageOnFile.php";

        int MyIDPlayerMy = OS_GameplayClass.Upgrade.GameInfo.LoadNumber("arenamode_list", -1);

		string Hash = OS_OnlineClass.Md5Sum(OS_OnlineClass.serverSecretKey );

        WWWForm form = new WWWForm();
        form.AddField("playerID", MyIDPlayerMy);

        form.AddField("messageText", msg);

        form.AddField("hash", Hash);

        WWW w = new WWW (url, form);
        StartCoroutine (OS_OnlineClass.ConnectingToServerProcessor (w));
}
}
