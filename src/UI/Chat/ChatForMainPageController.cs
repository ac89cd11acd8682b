/*
 * Keeps the main page's single chat line fed with one message per second. Awake starts two timers.
 * Every 5 seconds, new chat messages are pulled from the Lua message controller's cache into
 * msgCacheList. Every second, the oldest queued message is shown and stored as the player's
 * LastChat, which Start also shows first when the page opens. GetMessageListFromServer is another
 * way in, and it queues only world and system messages sent by other players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.FilterWord;
using DataObj;
using LuaInterface;

namespace UI.Chat
{
    public class ChatForMainPageController : MonoBehaviour
    {
        public UILabel MsgLabel;

        private IList<ChatMessageObj> msgCacheList = new List<ChatMessageObj>();
	
        void Start ()
        {
            StartCheck();
        }
	
        void Update ()
        {
			
        }
		
        void Awake()
        {
            // Pulling starts at once and showing starts one second later, so a message pulled at
            // start waits about a second before it replaces the Start text.
            InvokeRepeating("GetChatMessageListFromMessageController", 0f, 5f);
            InvokeRepeating("GetMessageList", 1f, 1f);
            GameLog.Log("ChatForMainPageController start");
        }

        int i = 0;


        private void StartCheck()
        {
            // With no stored LastChat, the welcome system line shows until the first queued
            // message arrives.
            if (string.IsNullOrEmpty(GlobalData.Player.LastChat))
            {
                MsgLabel.text = "[f37d0a][系统][-]欢迎来到英雄战记";
            }
            else
            {
                MsgLabel.text = GlobalData.Player.LastChat;
            }
        }

        private void GetChatMessageListFromMessageController()
        {
            if (null != GlobalData.MessageController)
            {
                // Only the first return value is used, and anything other than a LuaTable ends the
                // pull with nothing queued.
                var result = GlobalData.MessageController.CallLuaBehaviour("GetCachedChatMessage");
                var table = result[0] as LuaTable;
                if (null == table)
                {
                    return;
                }
                if (null != table)
                {
                    foreach (var key in table.Keys)
                    {
                        // An entry that is not a chat message is skipped, as GetMessageList only
                        // removes non-null heads.
                        var obj = table[key] as ChatMessageObj;
                        if (null != obj)
                        {
                            msgCacheList.Add(obj);
                        }
                    }
                }
            }
        }

        private int _getMsgDuaration = 10;

        private void GetMessageListFromServer()
        {
            GameLog.Log("ChatForMainPageController GetMessageListFromServer:");
            RemoteClient.Instance.GetMessageList(GlobalData.Player.ChatItemQuatity, (result =>
            {
                if (result.IsSuccess)
                {
                    // Clearing ChatItemQuatity after a success means the next request sends null
                    // instead of the same value.
                    GlobalData.Player.ChatItemQuatity = null;
                    var msgs = ((IDictionary)result.Data).GetValue<IList>("msgs");
                    foreach (var obj in msgs)
                    {
                        var chatmsgObj = new ChatMessageObj();
                        chatmsgObj.InitData((IDictionary)obj);
                        // The player's own messages are skipped entirely; all others go to the
                        // player-wide cache, but only world and system ones reach this page's
                        // line.
                        if (!GlobalData.Player.Name.Equals(chatmsgObj.FromPlayerName))
                        {
                            GlobalData.Player.msgCacheList.Add(chatmsgObj);
                            if (ChatMessageObj.ChatType.WorldChat.GetHashCode() == chatmsgObj.Type ||
                                ChatMessageObj.ChatType.SystemChat.GetHashCode() == chatmsgObj.Type)
                            {
                                msgCacheList.Add(chatmsgObj);
                            }
                        }
                    }
                }
                else
                {
                }
            }));
        }
        private void GetMessageList()
        {
            if (null != msgCacheList && msgCacheList.Count > 0)
            {
                var chatMessageObj = msgCacheList[0];
                if (null != chatMessageObj)
                {
                    msgCacheList.RemoveAt(0);
                    // Saving to LastChat lets the line survive the page being rebuilt, since
                    // StartCheck reads it back.
                    GlobalData.Player.LastChat = chatMessageObj.GetShowMessage();
                    MsgLabel.text = GlobalData.Player.LastChat;
                }
            }
        }

    }
}
