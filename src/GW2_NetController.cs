/*
 * Declares an HTTP response callback interface and a parser that splits incoming data into head
 * and body.
 */
using UnityEngine;

public interface IHttpCallback
{
    void OnHttpRespond(HttpPackage package);
}

#region Head Formater
public interface IHeadFormater 
{
    /// <summary>
    /// The bool result reports success, and the head and body come back as out values.
    /// </summary>
    bool TryParse(string data, NetworkType type, out PackageHead head, out object body);
    bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes);
    byte[] BuildHearbeatPackage();
}
#endregion
