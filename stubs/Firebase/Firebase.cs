// Stand-in for the Firebase plug-in (a game server): references to values in an in-memory database that the host
// fills. Anonymous sign-in succeeds; a ValueUpdated handler gets the stored value at once, or Error when there is none.
using System;
using System.Collections.Generic;

public class AuthData { }

public class FirebaseError
{
    public string Message { get; private set; }
    public FirebaseError(string message) { Message = message; }
}

public class DataSnapshot
{
    public float FloatValue { get; private set; }
    public DataSnapshot(float value) { FloatValue = value; }
}

public class ChangedEventArgs : EventArgs
{
    public DataSnapshot DataSnapshot { get; private set; }
    public ChangedEventArgs(DataSnapshot snapshot) { DataSnapshot = snapshot; }
}

public class ErrorEventArgs : EventArgs
{
    public FirebaseError Error { get; private set; }
    public ErrorEventArgs(FirebaseError error) { Error = error; }
}

public interface IQuery
{
    event EventHandler<ChangedEventArgs> ValueUpdated;
    event EventHandler<ErrorEventArgs> Error;
}

public interface IFirebase : IQuery
{
    void AuthAnonymously(Action<AuthData> onSuccess, Action<FirebaseError> onError);
    void UnAuth();
}

public class Firebase : IFirebase
{
    private static readonly Dictionary<string, float> database = new Dictionary<string, float>();
    private readonly string key;
    private EventHandler<ErrorEventArgs> error;

    private Firebase(string key) { this.key = key; }

    /// <summary>Host side: the value the server holds at that key (the last segment of a reference's url).</summary>
    public static void SetValue(string key, float value) { database[key] = value; }
    public static void Clear() { database.Clear(); }

    public static IFirebase CreateNew(string url) { return new Firebase(url.Substring(url.LastIndexOf('/') + 1)); }

    public void AuthAnonymously(Action<AuthData> onSuccess, Action<FirebaseError> onError) { onSuccess(new AuthData()); }
    public void UnAuth() { }

    public event EventHandler<ChangedEventArgs> ValueUpdated
    {
        add
        {
            if (database.TryGetValue(key, out float stored)) value(this, new ChangedEventArgs(new DataSnapshot(stored)));
            else if (error != null) error(this, new ErrorEventArgs(new FirebaseError("no value at " + key)));
        }
        remove { }
    }

    public event EventHandler<ErrorEventArgs> Error
    {
        add { error += value; }
        remove { error -= value; }
    }
}
