using UnityEngine;
using System.Collections;
using HybridWebSocket;
using System.Text;

/// <summary>
/// Used in testing the hybrid web socket tutorial - Not used anymore
/// </summary>
public class WebSocketDemo : MonoBehaviour
{
    WebSocket mSocket;
    bool mSend = false;

    // Use this for initialization
    void Start()
    {
        // Connects to a fixed local address; nothing else in the project depends on this class.
        mSocket = WebSocketFactory.CreateInstance("ws://localhost:3000/chat");

        mSocket.OnOpen += () =>
        {
            Debug.Log("WS connected!");
            Debug.Log("WS state: " + mSocket.GetState());
            // mSend gates pings so nothing is sent before the socket opens or after an error or
            // close.
            mSend = true;
        };

        mSocket.OnMessage += (byte[] bytes) =>
        {
            string msg = Encoding.UTF8.GetString(bytes);
            Debug.Log("WS received message: " + msg);
        };

        mSocket.OnError += (string errMsg) =>
        {
            Debug.Log("WS error: " + errMsg);
            mSend = false;
        };

        mSocket.OnClose += (WebSocketCloseCode code) =>
        {
            Debug.Log("WS closed with code: " + code);
            mSend = false;
        };

        mSocket.Connect();

        // The coroutine loops forever, sending a ping every second until the object is destroyed.
        StartCoroutine("OccasionalPing");
    }

    // The socket is closed with the object, so the connection does not outlive it.
    void OnDestroy()
    {
        mSocket.Close();
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator OccasionalPing()
    {
        while (true)
        {
            Debug.Log("Sending ping " + mSend);
            if (mSend)
            {
                byte[] rawData = Encoding.UTF8.GetBytes("ping");

                mSocket.Send(rawData);
            }

            yield return new WaitForSeconds(1);
        }
    }
}
