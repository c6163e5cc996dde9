/*
 * Code-behind for the default page. Page_Load does nothing, and form1, declared in the other part
 * of the partial class, is the only server control field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.Business.Components;
using MIDENO.Business.Data;
using Business.Entities;
using MIDENO.Business.Components;

namespace MIDENO.API
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
