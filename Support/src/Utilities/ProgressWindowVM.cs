using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using OBMENO_Utilities.ViewModel.Messages;

namespace OBMENO_Utilities.ViewModel
{
    /// <summary>
    /// View model of the progress window: the text to show, and the close request. It listens for one
    /// CloseRequestedMessage from the moment it is made, then stops listening and raises CloseRequested.
    /// </summary>
    public class ProgressWindowVM : ObservableRecipient, IRecipient<CloseRequestedMessage>
    {
        private readonly object _lockObject = new object();
        private string _text;
        private bool _isCloseRequested;
        private EventHandler _closeRequested;

        public ProgressWindowVM()
        {
            IsActive = true;
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public bool IsCloseRequested
        {
            get
            {
                lock (_lockObject)
                    return _isCloseRequested;
            }
        }

        /// <summary>
        /// Raised once on the close request. A handler added after the request is called at once, so a
        /// window made late still closes.
        /// </summary>
        public event EventHandler CloseRequested
        {
            add
            {
                bool callNow;
                lock (_lockObject)
                {
                    callNow = _isCloseRequested;
                    if (!callNow)
                        _closeRequested += value;
                }

                if (callNow)
                    value(this, EventArgs.Empty);
            }
            remove
            {
                lock (_lockObject)
                    _closeRequested -= value;
            }
        }

        public void Receive(CloseRequestedMessage message)
        {
            EventHandler handlers;
            lock (_lockObject)
            {
                if (_isCloseRequested)
                    return;
                _isCloseRequested = true;
                handlers = _closeRequested;
                _closeRequested = null;
            }

            IsActive = false;
            handlers?.Invoke(this, EventArgs.Empty);
        }
    }
}
