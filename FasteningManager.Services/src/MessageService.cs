/*
 * Returns a fixed greeting string through IMessageService and keeps no state.
 */
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Services
{
    public class MessageService : IMessageService
    {
        public string GetMessage()
        {
            return "Hello from the Message Service";
        }
    }
}
