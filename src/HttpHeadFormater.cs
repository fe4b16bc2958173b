/*
 * Same role for HTTP replies: JSON text is read as an HttpResponseBody, while binary packets use a
 * length-prefixed layout read through a single advancing cursor, pos.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using System.IO.Compression;

internal class HttpHeadFormater : IHeadFormater
{
    public HttpHeadFormater()
    {

    }

    public bool TryParse(string data, NetworkType type, out PackageHead head, out object body)
    {
        body = null;
        head = null;
        try
        {
            var packageBody = JsonConvert.DeserializeObject<HttpResponseBody>(data);
            // JSON text null gives a null object, not an exception, so it is rejected here.
            if (packageBody == null)
            {
                return false;
            }
            head = new PackageHead();
            head.StatusCode = packageBody.StateCode;
            head.Description = packageBody.StateDescription;
            body = packageBody.Data;

            return true;
        }
        catch (Exception ex)
        {
            Debug.Log("DefaultHeadFormater ex:" + ex);
            return false;
        }
    }

    public bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes)
    {
        bodyBytes = null;
        head = null;
        int pos = 0;
        if (data == null || data.Length == 0)
        {
            return false;
        }

        try
        {
            int len = this.GetInt(data, ref pos);
            // The length prefix counts itself too, so a 12-byte packet must start with 12.
            if (len != data.Length)
            {
                return false;
            }

            head = new PackageHead();
            head.StatusCode = this.GetInt(data, ref pos);
            head.MsgId = this.GetInt(data, ref pos);
            head.Description = this.GetString(data, ref pos);
            head.ActionId = this.GetInt(data, ref pos);
            head.StrTime = this.GetString(data, ref pos);

            // Whatever follows the time string is the body; when nothing is left, an empty array is
            // returned rather than null.
            int bodyLen = data.Length - pos;
            if (bodyLen > 0)
            {
                bodyBytes = new byte[bodyLen];
                Buffer.BlockCopy(data, pos, bodyBytes, 0, bodyLen);
            }
            else
            {
                bodyBytes = new byte[0];
            }

            return true;
        }
        catch (ArgumentException ex)
        {
            Debug.Log("HttpHeadFormater ex:" + ex);
            head = null;
            bodyBytes = null;
            return false;
        }
    }

    public byte[] BuildHearbeatPackage()
    {
        var writer = NetWriter.Instance;
        writer.writeInt32("actionId", 1);
        var bytes = writer.PostData();
        NetWriter.resetData();
        return bytes;
    }

    string GetString(byte[] data, ref int pos)
    {
        string str = string.Empty;
        // A negative or zero count leaves str empty and pos just past the count.
        int len = this.GetInt(data, ref pos);
        if (len > 0)
        {
            str = Encoding.UTF8.GetString(data, pos, len);
            pos += len;
        }
        return str;
    }

    int GetInt(byte[] data, ref int pos)
    {
        // Each int takes four bytes in the machine's byte order.
        int num = BitConverter.ToInt32(data, pos);
        pos += sizeof(int);
        return num;
    }
}
