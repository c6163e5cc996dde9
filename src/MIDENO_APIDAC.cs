/*
 * Data access over PostgreSQL through Npgsql, using the MIDENO connection string. Command opens a
 * new connection for each call and binds positional arguments as @p0, @p1 and so on, so the SQL
 * must name them in argument order. ExecuteScalar and Execute dispose both the command and its
 * connection. The instance methods read the oldest unprocessed MO, flag and update it by id, look
 * up keyword ids, and write MT, exception and bulk log rows, copying values into or out of
 * APIparam.
 */
using System;
using System.Configuration;
using Business.Entities;
using Npgsql;

namespace MIDENO.Business.Data
{
    public class MIDENO_APIDAC
    {
        /// <summary>
        /// The returned command holds an open connection that the caller must dispose through
        /// cmd.Connection.
        /// </summary>
        internal static NpgsqlCommand Command(String sql, Object[] values)
        {
            NpgsqlConnection conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["MIDENO"].ConnectionString);
            conn.Open();
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // Null arguments are bound as DBNull so they store as SQL NULL; for example,
                // values {"a", null} become p0 = "a" and p1 = NULL.
                cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            return cmd;
        }

        internal static Object ExecuteScalar(String sql, params Object[] values)
        {
            using (NpgsqlCommand cmd = Command(sql, values))
            using (cmd.Connection)
            {
                return cmd.ExecuteScalar();
            }
        }

        internal static Boolean Execute(String sql, params Object[] values)
        {
            using (NpgsqlCommand cmd = Command(sql, values))
            using (cmd.Connection)
            {
                // True when at least one row was affected; a statement that matches no row gives
                // false rather than an error.
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        public Boolean retrieveMO(APIparam param)
        {
            // Ordering by modate and then id returns the oldest message first and breaks ties by
            // id. The row is not marked here, so the same MO comes back until
            // updateMOProcessedFlag runs.
            using (NpgsqlCommand cmd = Command("select msisdn, msg, modate, shortcode, id, telcoid from mo where not processed order by modate, id limit 1", new Object[0]))
            using (cmd.Connection)
            using (NpgsqlDataReader reader = cmd.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return false;
                }
                param.Msisdn = reader.GetString(0);
                param.MOmsg = reader.GetString(1);
                param.MOdate = reader.GetDateTime(2).ToString();
                param.Shortcode = reader.GetString(3);
                param.MOID = reader.GetInt32(4).ToString();
                param.TelcoID = reader.GetString(5);
                return true;
            }
        }

        public Boolean updateMOProcessedFlag(APIparam param)
        {
            // The id is compared as text because MOID is held as a string; "5" matches id 5, while
            // a null MOID matches nothing and gives false.
            return Execute("update mo set processed = true where id::text = @p0", param.MOID);
        }

        public Boolean getKeyID(APIparam param)
        {
            // KeyID becomes the id as text, or null when no row matches keyword, shortcode and
            // telcoid together; the return value reports which.
            param.KeyID = ExecuteScalar("select id from keyword where keyword = @p0 and shortcode = @p1 and telcoid = @p2",
                param.Keyword, param.Shortcode, param.TelcoID)?.ToString();
            return param.KeyID != null;
        }

        public Boolean updateMOStatus(APIparam param)
        {
            return Execute("update mo set status = @p0, mtstatus = @p1 where id::text = @p2", param.MOStatus, param.MTStatus, param.MOID);
        }

        public Boolean insertMTlog(APIparam param)
        {
            // Arguments follow the column order, from p0 msisdn to p9 status.
            return Execute("insert into mtlog (msisdn, msg, shortcode, telcoid, keyid, charge, price, moid, mtid, status) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                param.Msisdn, param.MTmsg, param.Shortcode, param.TelcoID, param.KeyID, param.MTcharge, param.MTPrice, param.MOID, param.MTID, param.MTStatus);
        }

        public Boolean insertExceptionlog(APIparam param)
        {
            return Execute("insert into exceptionlog (msisdn, msg, moid, status) values (@p0, @p1, @p2, @p3)", param.Msisdn, param.MTmsg, param.MOID, param.MTStatus);
        }
    }

    public class MIDENO_PushAPIDAC
    {
        public Boolean getMIDENOUserPass(String userid, String password)
        {
            // Both userid and password must match one apiuser row; the password is compared as
            // stored.
            return MIDENO_APIDAC.ExecuteScalar("select 1 from apiuser where userid = @p0 and password = @p1", userid, password) != null;
        }

        public Boolean insertBulkLog(MIDENO_PushAPI info, APIparam param)
        {
            // The MT id and status come from pushMT's result in param, and the remaining columns
            // come from the request.
            return MIDENO_APIDAC.Execute("insert into bulklog (msisdn, msg, shortcode, campaign, dept, keyword, type, priority, groupid, mtid, status) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                info.Msisdn, info.Text, info.ShortCode, info.CampaignID, info.DeptCode, info.Keyword, info.Type, info.Priority, info.GroupID, param.MTID, param.MTStatus);
        }
    }
}
