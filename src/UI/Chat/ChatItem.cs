/*
 * One row of the chat list: ShowMessage fills the label and sizes the click collider, and
 * OnItemClick decides what a tap does. System messages and the player's own public messages do
 * nothing. Other public messages open PopupForChat with actions for private chat, adding a friend
 * or a sparring battle, and a tapped private message goes straight to choosing that conversation.
 * Chat-tab actions travel up the hierarchy through SendMessageUpwards, which reaches
 * ChatMainController's GoToPrivateChat and SelectPrivateChatTarget when that controller is an
 * ancestor.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataObj;
using Common;
using RemoteService;

namespace UI.Chat
{

    public class ChatItem : MonoBehaviour
    {
        public ChatMessageObj chatMessageObj;
        public UILabel chatLabel;
        public BoxCollider chatCollider;

        
		
        void Start ()
        {
			
        }
	
        void Update ()
        {
			
        }
        public void ShowMessage(ChatMessageObj chatObj)
        {
            chatMessageObj = chatObj;
            chatLabel.text = chatMessageObj.GetShowMessage();
            // The collider matches the label's relative size with the width stretched by 1.2, so
            // 200 wide becomes 240; height and depth are kept.
            var size = chatLabel.relativeSize;
            size.x = size.x*1.2f ;
            chatCollider.size = size;
        }

        private void OnItemClick()
        {
            if (chatMessageObj.Type == ChatMessageObj.ChatType.SystemChat.GetHashCode())
            {
                return;
            }

            if (chatMessageObj.Type != ChatMessageObj.ChatType.PrivateChat.GetHashCode())
            {
                if (chatMessageObj.FromPlayerName.Equals(GlobalData.Player.Name))
                {
                    return;
                }
                // The popup is parented three levels above this row; the Close button has no
                // branch here and simply closes the popup.
                PopupForChat.Popup((transform.parent.parent.parent.gameObject), (result =>
                {
                    if (result == PopupForChat.ChatPopupBtnType.Private)
                    {
                        this.SendMessageUpwards("GoToPrivateChat", chatMessageObj);
                    }
                    else if (result == PopupForChat.ChatPopupBtnType.AddToFriend)
                    {
                        // Success is only announced when the reply carries a dictionary as its
                        // data.
                        RemoteClient.Instance.AddFriend(chatMessageObj.FromPlayerName, "1",
                            (res =>
                            {
                                if (res.IsSuccess && null != res.Data && res.Data is IDictionary)
                                {
                                    MessageBox.PopupMessage("添加好友成功");
                                }

                            }));
                    }
                    else if (result == PopupForChat.ChatPopupBtnType.Atk)
                    {
                        if (GlobalData.Player.Id.Equals(chatMessageObj.FromPlayerId))
                        {
                            MessageBox.PopupMessage("您无法与自己切磋");
                            return;
                        }
                        Waiting.Display();
                        RemoteClient.Instance.QieCuoBattle(chatMessageObj.FromPlayerId,
                            (res =>
                            {
                                // Waiting is removed on any reply; a battle starts only when a
                                // successful reply carries dictionary data.
                                Waiting.RemoveAll();
                                if (res.IsSuccess)
                                {
                                    var data = res.Data as IDictionary;

                                    if (null != data)
                                    {
                                        var battle = DataObj.BattleResultObj.NewResultWithoutLog(data);
                                        Battle.BattleLoader.Instance.StartBattle(battle);
                                    }
                                }
                            }));
                    }

                }));
            }
            else
            {
                //去私聊
                this.SendMessageUpwards("SelectPrivateChatTarget", chatMessageObj);
            }
        }

    }
}
