/*
 * Repeatedly raises OnConnectionHaveToCheck from a System.Timers.Timer thread. The constructor
 * only creates the timer, and Start subscribes the handler and starts it. The handler stops the
 * timer while the callback runs and restarts it in finally, so callbacks never overlap, even when
 * one takes longer than the interval. After Dispose the timer is null, so Start and the restart in
 * finally do nothing.
 */
using System;
using System.Timers;

namespace Telvibex.Common.App.Interaction.Provider;

public class ServiceConnectionWatchProvider : IDisposable
{
    #region fields

    private Timer _timerCheckConnection;

    #endregion fields

    #region constructor

    public ServiceConnectionWatchProvider(int intervalSec = 30)
    {
        // Seconds become milliseconds, so the default of 30 gives 30000 ms.
        _timerCheckConnection = new Timer(intervalSec * 1000);
    }

    #endregion constructor

    #region actions

    public Action OnConnectionHaveToCheck { get; set; }

    #endregion actions

    #region methods

    public void Dispose()
    {
        try
        {
            if (_timerCheckConnection != null)
            {
                _timerCheckConnection.Stop();
                _timerCheckConnection.Close();
                _timerCheckConnection.Elapsed -= TimerCheckConnection_Elapsed;
                _timerCheckConnection.Dispose();
                _timerCheckConnection = null;
            }
        }
        catch (Exception)
        {
        }
    }

    public void Start()
    {
        if (_timerCheckConnection == null) return;

        _timerCheckConnection.AutoReset = true;
        _timerCheckConnection.Elapsed += TimerCheckConnection_Elapsed;
        _timerCheckConnection.Start();
    }

    private void TimerCheckConnection_Elapsed(object sender, ElapsedEventArgs e)
    {
        try
        {
            // Pausing here means the next interval counts from the end of the callback, not from
            // the previous tick.
            _timerCheckConnection?.Stop();
            OnConnectionHaveToCheck?.Invoke();
        }
        catch (Exception)
        {
        }
        finally
        {
            _timerCheckConnection?.Start();
        }
    }

    #endregion methods
}
