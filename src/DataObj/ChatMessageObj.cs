/*
 * Holds one chat message read from a server dictionary and formats it for display, picking a
 * channel prefix from its numeric type.
 */
using System.Collections;
using Common;

namespace DataObj
{
    public class ChatMessageObj
    {
        public enum ChatType
        {
            SystemChat = -1,
            WorldChat = 0,
            PrivateChat = 1,
            GuildChat = 2
        }

        public int Id;
        /// <summary>
        /// Kept as a raw int and cast to ChatType only when formatting, so a value outside the enum
        /// is still stored.
        /// </summary>
        public int Type;
        public string Message;
        public string FromPlayerId;
        public string FromPlayerName;
        public string ToPlayerName;

        public void InitData(IDictionary data)
        {
            Id = data.GetValue<int>("id");
            Type = data.GetValue<int>("type");
            Message = data.GetValue<string>("msg");
            FromPlayerId = data.GetValue<string>("fromId");
            FromPlayerName = data.GetValue<string>("from");
            ToPlayerName = data.GetValue<string>("to");
        }

        // The line shown in the chat list and the main-page ticker, with NGUI colour codes.
        public string GetShowMessage()
        {
            // System messages show no sender; private ones name both sender and recipient; guild
            // ones name the sender. WorldChat and any unknown type fall through to the world
            // format below.
            switch ((ChatType) Type)
            {
                case ChatType.SystemChat:
                    return "[f37d0a][系统][-]" + Message;
                case ChatType.PrivateChat:
                    return string.Format("[ff7fff][私聊][-][00ff00]{0}[-]对[00ff00]{1}[-]说: {2}", FromPlayerName, ToPlayerName, Message);
                case ChatType.GuildChat:
                    return string.Format("[3fbfff][军团][-][00ff00]{0}[-]: {1}", FromPlayerName, Message);
            }
            return string.Format("[ffff00][世界][-][00ff00]{0}[-]: {1}", FromPlayerName, Message);
        }
    }
}
