<%@ WebHandler Language="C#" Class="Push" %>
// Stand-in for the SMS push gateway (an outside server that can't be had here): it gives each MT a new,
// increasing message id, appends the MT to outbox.txt beside this file and answers the id.
using System;
using System.IO;
using System.Web;

public class Push : IHttpHandler
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        if (String.IsNullOrEmpty(context.Request.Params["msisdn"]) || String.IsNullOrEmpty(context.Request.Params["text"]))
        {
            context.Response.StatusCode = 400;
            return;
        }
        lock (typeof(Push))
        {
            String outbox = context.Server.MapPath("outbox.txt");
            int id = File.Exists(outbox) ? File.ReadAllLines(outbox).Length + 1 : 1;
            File.AppendAllText(outbox, id + "\t" + context.Request.Form + "\n");
            context.Response.Write(id);
        }
    }
}
