/*
 * Turns server replies into a PackageHead and body, from JSON text or from a binary packet, and
 * builds a heartbeat packet through the shared NetWriter. Binary fields are read in wire order
 * through one cursor, pos, which GetInt and GetString advance.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using System.IO.Compression;

internal class DefaultHeadFormater : IHeadFormater
{
    public DefaultHeadFormater()
    {

    }

    public bool TryParse(string data, NetworkType type, out PackageHead head, out object body)
    {
        body = null;
        head = null;
        try
        {
            var packageBody = JsonConvert.DeserializeObject<ResponseBody>(data);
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
            // The first int is the whole packet's length, prefix included, so any extra or missing
            // bytes reject the packet.
            int len = this.GetInt(data, ref pos);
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

            // Example: a 40-byte packet with empty description and time has a 24-byte head (six 4-byte
            // ints), leaving a 16-byte body.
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
            Debug.Log("DefaultHeadFormater ex:" + ex);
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
        // Strings are an int byte count followed by that many UTF-8 bytes; a count of zero or less
        // yields an empty string and consumes only the count.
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
        // BitConverter uses the machine's byte order.
        int num = BitConverter.ToInt32(data, pos);
        pos += sizeof(int);
        return num;
    }
}
