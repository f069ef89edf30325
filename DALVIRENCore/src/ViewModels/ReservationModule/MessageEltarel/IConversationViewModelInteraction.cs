/*
 * Chat screen callbacks: a full list reload, a single message update, conversation closed or
 * reopened, and web socket connecting, connected and error states, the last with a message.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using System.Collections.Generic;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    public interface IConversationViewModelInteraction
    {
        void ReloadData(List<EnMessage> listMessages);
        void OnConversationClosed();
        void OnReopenConversation();
        void OnOpenWebSocketSuccessfull();
        void OnConnectingToWebSocket();
        void ShowMessageConnectionError(string message);
        void UpdateMessage(EnMessage message);
    }
}
