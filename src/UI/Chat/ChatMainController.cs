/*
 * Runs the full chat screen with world, guild and private tabs. Messages from every source go into
 * the msgCacheList queue: the player's saved recent chats, the Lua message controller's cache, the
 * server fetch and the player's own sends. A one-second timer in GetMessageList moves one message
 * at a time into the per-tab lists and, if it belongs to the open tab, into the on-screen table.
 * Switching tabs clears the table and redraws the chosen list, and MoveToBottom scrolls the
 * clipping panel to the newest line. RemainSomeChats trims GlobalData.Player.msgCacheList to 20
 * entries whenever it adds one.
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
    public class ChatMainController : MonoBehaviour
    {
        public UIInput mInput;
        public UIInput PrivateInput;
        public UILabel PrivateLabel;
        public UIButton worldBtn;
        public UIButton privateBtn;
        public UIButton guildBtn;
        public UITable msgTable;
        public TabGroupButtons TabGroup;
        public UIPanel ClippingPanel;

        private Vector3 ClippingPanelPosition;
        private Vector4 ClippingPanelClipRange;

        public GameObject ChatItemGo;
        /// <summary>
        /// Rows currently drawn, oldest first, capped at 30 by AppendMessageList; after a tab
        /// switch it can still hold rows that ClearMessageTable destroyed.
        /// </summary>
        public List<GameObject> ChatItemGoList = new List<GameObject>();

        /// <summary>
        /// Holds the enum's zero value until Awake calls OnWorldBtnClick.
        /// </summary>
        private ChatMessageObj.ChatType currType;
        /// <summary>
        /// Name of the other party for private sends; empty means no target has been chosen yet.
        /// </summary>
        private string toPlayerName = string.Empty;
        /// <summary>
        /// Per-tab histories; worldMsgList also receives every guild and private message, so the
        /// world tab shows all of them.
        /// </summary>
        private IList<ChatMessageObj> privateMsgList = new List<ChatMessageObj>();
        private IList<ChatMessageObj> guildMsgList = new List<ChatMessageObj>();
        private IList<ChatMessageObj> worldMsgList = new List<ChatMessageObj>();

        /// <summary>
        /// Queue of messages not yet sorted by GetMessageList, oldest at index 0.
        /// </summary>
        private IList<ChatMessageObj> msgCacheList = new List<ChatMessageObj>();

        void Start()
        {

        }

        void Update()
        {

        }

        void Awake()
        {
            // Captures the starting panel layout, which ResetClippingPanel restores at ratios it
            // has no band for.
            ClippingPanelPosition = ClippingPanel.transform.localPosition;
            ClippingPanelClipRange = ClippingPanel.clipRange;
            // The template row stays hidden; AppendMessageList activates each copy.
            ChatItemGo.SetActive(false);
            
            // Each saved message is queued and sorted into the tab lists at once; OnWorldBtnClick
            // then clears the table and redraws the world list, which by then holds every saved
            // message of a known type.
            foreach (var obj in GlobalData.Player.msgCacheList)
            {
                msgCacheList.Add(obj);
                GetMessageList();
            }
            
            OnWorldBtnClick();

            //增加定时从消息控制器缓存中提取聊天消息
            InvokeRepeating("GetChatMessageListFromMessageController", 1f, 5f);
            // Sorting runs every second from now, and pulling runs every 5 seconds after a
            // one-second delay.
            InvokeRepeating("GetMessageList", 0f, 1f);
            GameLog.Log("ChatMainController start");

            // The delay gives the rows time to be laid out before MoveToBottom measures their
            // bounds.
            Invoke("MoveToBottom", 0.3f);
        }

        void GetChatMessageListFromMessageController()
        {
            if (null != GlobalData.MessageController)
            {
                var result = GlobalData.MessageController.CallLuaBehaviour("GetCachedChatMessage");
                var table = result[0] as LuaTable;
                if (null == table)
                {
                    return;
                }

                if (null != table)
                {
                    // Own messages are left out here because OnSendClick already queued each one
                    // when it was sent.
                    foreach (var key in table.Keys)
                    {
                        var obj = table[key] as ChatMessageObj;
                        // An entry that is not a chat message is skipped, as on the main page.
                        if (null != obj && !GlobalData.Player.Name.Equals(obj.FromPlayerName))
                        {
                            msgCacheList.Add(obj);
                        }
                    }
                }
            }
        }

        private void GetMessageListFromServer()
        {
            GameLog.Log("GetMessageListFromServer:");
            RemoteClient.Instance.GetMessageList(GlobalData.Player.ChatItemQuatity, (result =>
            {
                if (result.IsSuccess)
                {

                    // Cleared after a success so the next fetch sends null in place of this value.
                    GlobalData.Player.ChatItemQuatity = null;
                    var msgs = ((IDictionary)result.Data).GetValue<IList>("msgs");
                    foreach (var obj in msgs)
                    {
                        var chatmsgObj = new ChatMessageObj();
                        chatmsgObj.InitData((IDictionary)obj);
                        if (!GlobalData.Player.Name.Equals(chatmsgObj.FromPlayerName))
                        {
                            msgCacheList.Add(chatmsgObj);
                            // Also remembered player-wide through RemainSomeChats for the next
                            // visit to this screen.
                            RemainSomeChats(chatmsgObj);
                        }
                    }
                }
                else
                {
                }
            }));
        }
        /// <summary>
        /// Adds to the player-wide recent list and drops the oldest entry past 20, so adding a 21st
        /// entry removes the one at index 0.
        /// </summary>
        private void RemainSomeChats(ChatMessageObj obj)
        {
              GlobalData.Player.msgCacheList.Add(obj);
              if (GlobalData.Player.msgCacheList.Count>20)
              {
                  GlobalData.Player.msgCacheList.RemoveAt(0);
              }
        }
        private void GetMessageList()
        {
            if (null != msgCacheList && msgCacheList.Count > 0)
            {

                var chatMessageObj = msgCacheList[0];
                if (null != chatMessageObj)
                {
                    // A type that matches no case is still dequeued, and drawn on the world tab,
                    // but it is kept in no list, so the next tab switch drops it.
                    switch (chatMessageObj.Type)
                    {
                        case (int)ChatMessageObj.ChatType.SystemChat:
                        case (int)ChatMessageObj.ChatType.WorldChat:
                            //世界聊天信息
                            worldMsgList.Add(chatMessageObj);
                            //（有消息时,将底部消息栏显示为最近世界或系统聊天信息）
                            GlobalData.Player.LastChat = chatMessageObj.GetShowMessage();
                            break;
                        case (int)ChatMessageObj.ChatType.GuildChat:
                            //军团聊天信息
                            worldMsgList.Add(chatMessageObj);
                            guildMsgList.Add(chatMessageObj);
                            break;
                        case (int)ChatMessageObj.ChatType.PrivateChat:
                            //私聊信息
                            worldMsgList.Add(chatMessageObj);
                            privateMsgList.Add(chatMessageObj);
                            break;
                    }
                    msgCacheList.RemoveAt(0);
                    // The world tab draws every message, the other tabs only their own type; the
                    // rest wait in their lists until a tab switch rebuilds the view.
                    if (chatMessageObj.Type == (int) currType || currType == ChatMessageObj.ChatType.WorldChat)
                    {
                        AppendMessageList(chatMessageObj);
                        
                    }
                    // Scrolls after every sorted message, even one that was not drawn.
                    Invoke("MoveToBottom",0.1f);
                }
               
            }
        }

        private void AppendMessageList(ChatMessageObj chatMessageObj)
        {
            var newItemGo = Instantiate(ChatItemGo) as GameObject;
            if (null == newItemGo)
            {
                return;
            }

            ChatItemGoList.Add(newItemGo);
            // Adding the 31st row removes the oldest. A row already destroyed by ClearMessageTable
            // compares equal to null under Unity's object check, so it is just dropped from the
            // list.
            if (ChatItemGoList.Count>30)
            {
                var removeItemGo = ChatItemGoList[0];
                if (removeItemGo!=null)
                {
                    var itemGoComp = removeItemGo.GetComponent<ChatItem>();
                    GameLog.Log("chat remove item: "+itemGoComp.chatLabel.text);
                    // Detached and hidden first because Destroy only takes effect at the end of
                    // the frame, so meanwhile the row no longer counts as a table child.
                    removeItemGo.transform.parent = null;
                    removeItemGo.SetActive(false);
                    DestroyObject(removeItemGo);
                }
                ChatItemGoList.RemoveAt(0);
            }
            
            newItemGo.SetActive(true);
            GlobalUtils.AddGameObjectChild(newItemGo, msgTable.gameObject, false);
            if (null != newItemGo)
            {
                var itemComponent = newItemGo.GetComponent<ChatItem>();
                itemComponent.ShowMessage(chatMessageObj);
                //私聊如果没有选择聊天对象默认和第一个聊天人私聊
                    if (chatMessageObj.Type == (int)ChatMessageObj.ChatType.PrivateChat)
                    {
                        // Without a chosen target, the other side of the first private message
                        // drawn becomes the reply target.
                        if (string.IsNullOrEmpty(toPlayerName))
                        {
                            toPlayerName = chatMessageObj.FromPlayerName.Equals(GlobalData.Player.Name) ? chatMessageObj.ToPlayerName : chatMessageObj.FromPlayerName;
                            UpdateInput();
                        }
                    }
                // Asks the UITable to lay its rows out again on its next update.
                msgTable.repositionNow = true;
            }
        }

        private float _initY;
        private bool _isInitY;

        private void MoveToBottom()
        {
            UIPanel mPanel = ClippingPanel;

            Transform trans = mPanel.transform;
            // Bounds of all widgets under the panel in the panel's own space, which gives the
            // height of the stacked rows.
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(trans,trans);  

            Vector3 v = mPanel.transform.localPosition;
            Vector4 cr =  mPanel.clipRange;
            
            //消息没有超过聊天面板
            if (b.size.y <= cr.w)
            {
                return;
            }
            // The panel's y at the first needed scroll becomes the fixed base for all later
            // scrolls; a layout change from ResetClippingPanel after that does not move the base.
            if (!_isInitY)
            {
                _initY = v.y;
                _isInitY = true;
            }
            // For example, base y 0, rows 900 high and clip height 520 give a target y of 380.
            v.y = _initY + b.size.y - cr.w;
            cr.y = -v.y;

            // SpringPanel animates toward v with strength 8 rather than jumping there.
            SpringPanel.Begin(mPanel.gameObject, v, 8);
        }

        /// <summary>
        /// Only active children are destroyed, walking backwards by index; an inactive child under
        /// the table is kept.
        /// </summary>
        private void ClearMessageTable()
        {
            int count = msgTable.transform.childCount;
            for (int i = count - 1; i >= 0; i--)
            {
                GameObject go = msgTable.transform.GetChild(i).gameObject;
                if (go.activeSelf)
                {
                    DestroyObject(go);
                }
            }
        }

        private void UpdateMessageList()
        {
            ClearMessageTable();

            //根据消息类型，自动分析选择某一类型的消息列表
            IList<ChatMessageObj> msgList = new List<ChatMessageObj>();
            switch (currType)
            {
                case ChatMessageObj.ChatType.GuildChat:
                    msgList = guildMsgList;
                    break;
                    case ChatMessageObj.ChatType.PrivateChat:
                    msgList = privateMsgList;
                    break;
                    case ChatMessageObj.ChatType.WorldChat:
                    msgList = worldMsgList;
                    break;
            }

            if (null != msgList)
            {
                // Every stored message is redrawn, but the 30-row cap in AppendMessageList leaves
                // only the newest 30: a list of 45 creates 45 rows and destroys the first 15 along
                // the way.
                foreach (var chatMessageObj in msgList)
                {
                    if (null != chatMessageObj)
                    {
                        AppendMessageList(chatMessageObj);
                    }
                }
            }
            // Clearing both inputs here means any half-typed text is lost when the tab changes.
            InitInput();
            //移动到消息列表最底部,需延时
            Invoke("MoveToBottom",0.1f);
        }

        private void OnSendClick()
        {
            GameLog.Log("on send click ！" + mInput.text);
            // Private sends need a target other than the player; the check compares names.
            if (currType == ChatMessageObj.ChatType.PrivateChat)
            {
                if (string.IsNullOrEmpty(toPlayerName))
                {
                    MessageBox.PopupMessage("请选择私聊对象.");
                    return;
                }
                if (toPlayerName.Equals(GlobalData.Player.Name))
                {
                    MessageBox.PopupMessage("和自己就不用私聊了！");
                    return;
                }
            }

            // The private tab reads its own input field. NGUI symbol markup is stripped and bad
            // words are masked with asterisks before the empty check, so text made only of markup
            // counts as empty.
            string msgString = NGUITools.StripSymbols(mInput.text);
            if (currType == ChatMessageObj.ChatType.PrivateChat)
            {
                msgString = NGUITools.StripSymbols(PrivateInput.text);
            }
            var filteredMsg = BadWordFilter.Filter(msgString, '*');
            if (string.IsNullOrEmpty(filteredMsg))
            {
                MessageBox.PopupMessage("请输入聊天信息.");
                return;
            }

            // Type stores the tab's enum as an int through GetHashCode, which for an int-based
            // enum is its value.
            var msg = new ChatMessageObj()
            {
                Type = currType.GetHashCode(),
                Message = filteredMsg,
                ToPlayerName = toPlayerName,
                FromPlayerName = GlobalData.Player.Name,
                FromPlayerId = GlobalData.Player.Id
            };
            // Queued and remembered locally before the server answers, so the sender sees the
            // message within a second whether or not the send succeeds.
            msgCacheList.Add(msg);
            RemainSomeChats(msg);
            RemoteClient.Instance.SendMessage(msg, (result =>
            {
                if (result.IsSuccess)
                {
                    if (currType == ChatMessageObj.ChatType.WorldChat)
                    {
                        GlobalData.Player.LastChat = msg.GetShowMessage();
                    }
                    InitInput();
                }
                else
                {
                    // On failure CancelErrorProcess is set, and the input is cleared all the same.
                    result.CancelErrorProcess = true;
                    InitInput();
                }
            }));
          
        }

        #region 按钮时间响应

        private void OnPrivateBtnClick()
        {
            // Each tab handler resets the panel layout before redrawing, so MoveToBottom's delayed
            // scroll measures against the new clip height.
            ResetClippingPanel();
            currType = ChatMessageObj.ChatType.PrivateChat;
            // The enum value doubles as the tab button index, so switchBtns must be ordered by
            // ChatType value.
            UpdateTabGroupButtons((int)ChatMessageObj.ChatType.PrivateChat);
            UpdateMessageList();
            UpdateInput();
        }

        private void InitInput()
        {
            mInput.text = string.Empty;
            PrivateInput.text = string.Empty;

            UpdateInput();
        }

        private void OnGuildBtnClick()
        {
            ResetClippingPanel();
            currType = ChatMessageObj.ChatType.GuildChat;
            UpdateTabGroupButtons((int)ChatMessageObj.ChatType.GuildChat);
            UpdateMessageList();
            UpdateInput();
        }

        private void OnWorldBtnClick()
        {
            ResetClippingPanel();
            currType = ChatMessageObj.ChatType.WorldChat;
            UpdateTabGroupButtons( (int)ChatMessageObj.ChatType.WorldChat);
            UpdateMessageList();
            UpdateInput();
        }

        #endregion


        private void ResetClippingPanel()
        {
            var width = Screen.width;
            var height = Screen.height;
            // Height over width. For example, 1280x720 gives 1.78 and uses the last band; 1.8 or
            // taller gets the starting layout back.
            var ratio = height/(width*1.0f);


            // Taller screens get a taller clip area: 520, 648, 721 and 795 high across the four
            // bands.
            if (ratio < 1.5f)
            {
                ClippingPanel.transform.localPosition = new Vector3(0, -10f, -3f);
                ClippingPanel.clipRange = new Vector4(0, 15f, 720, 520);
            }
            else if (ratio < 1.6f)
            {
                ClippingPanel.transform.localPosition = new Vector3(0f, 73f, -3);
                ClippingPanel.clipRange = new Vector4(0, -73f, 720, 648);
            }
            else if (ratio < 1.7f)
            {
                ClippingPanel.transform.localPosition = new Vector3(0f, 80f, -3);

                ClippingPanel.clipRange = new Vector4(0, -80f, 720, 721);
            }
            else if (ratio < 1.8f)
            {
                ClippingPanel.transform.localPosition = new Vector3(0, 128f, -3);

                ClippingPanel.clipRange = new Vector4(0, -128f, 720, 795);
            }
            else
            {
                ClippingPanel.transform.localPosition = ClippingPanelPosition;
                ClippingPanel.clipRange = ClippingPanelClipRange;
            }
        }

        /// <summary>
        /// 点击聊天条目中的玩家名,弹出选项菜单  查看信息/私聊/切磋/添加好友
        /// </summary>
        public void GoToPrivateChat(ChatMessageObj msgObj)
        {
            // The target is always the other party; for a message the player sent, that is its
            // recipient.
            if (msgObj.FromPlayerName.Equals(GlobalData.Player.Name))
            {
                toPlayerName = msgObj.ToPlayerName;
            }
            else
            {
                toPlayerName = msgObj.FromPlayerName;
            }
            OnPrivateBtnClick();
        }

        /// <summary>
        /// Reached through SendMessageUpwards from a tapped private row in ChatItem; it picks the
        /// same target as GoToPrivateChat.
        /// </summary>
        public void SelectPrivateChatTarget(ChatMessageObj msgObj)
        {
            GameLog.Log("SelectPrivateChatTarget: " + msgObj.FromPlayerName);
            GoToPrivateChat(msgObj);
        }

        /// <summary>
        /// 更新输出框
        /// </summary>
        void UpdateInput()
        {
            //私聊
            if (currType == ChatMessageObj.ChatType.PrivateChat)
            {
                mInput.gameObject.SetActive(false);
                PrivateInput.gameObject.SetActive(true);
                
                // With no target the private input is disabled, so nothing can be typed until a
                // target is chosen.
                if (!string.IsNullOrEmpty(toPlayerName))
                {
                    PrivateInput.enabled = true;
                    // The label shows toPlayerName passed through GlobalUtils.GetFirstString with
                    // 4.
                    PrivateLabel.text = "对[" + GlobalUtils.GetFirstString(toPlayerName, 4) + "]说:";
                }
                else
                {
                    PrivateLabel.text = "无私聊对象:";
                    PrivateInput.enabled = false;

                }
            }
            else
            {
                mInput.gameObject.SetActive(true);
                PrivateInput.gameObject.SetActive(false);

                PrivateLabel.text = string.Empty;
            }
        }

        public void OnBackBtnClicked()
        {
            Navigation.Instance.DisplayMainPage();
        }

        private void UpdateTabGroupButtons(int idx)
        {
            TabGroup.SelectedIdx = idx;
            var switchBtns = TabGroup.switchBtns;
            // Exactly the button at idx is marked selected; an idx outside the array leaves all
            // buttons unselected.
            for(int i=0;i<switchBtns.Length;i++)
            {
                if(i==idx)
                {
                    switchBtns[i].ButtonStatus = SwitchButtonComp.ButtonType.Selected;
                    continue;
                }
                switchBtns[i].ButtonStatus = SwitchButtonComp.ButtonType.Unselected;
            }
        }
    }
}
