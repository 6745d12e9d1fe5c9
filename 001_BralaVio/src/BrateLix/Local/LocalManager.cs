/*
 * Routes each command code to a newly created model and returns that model's string reply. It also
 * offers helpers that read or write the player, equipment, attribute and mail tables through a
 * fresh BaseModle. Every call builds its own model, so no model instance carries over between
 * calls, and the class itself keeps only its static singleton. Codes 9000, 10000 and 10003 go to
 * AccountModel; other codes go to the goods, bet, skill, flight, shop, task, mail, check-in or
 * payment models, and many go to a plain BaseModle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Local.db;
using LitJson;
using BrateLix.Local.DB;
using System.Net.Sockets;
using BralaVio.FightCorpse.VO.Player;
using BrateLix.Scene.Mail;


namespace BrateLix.Local
{
    public class LocalManager
    {      
        // 单例构造
        public LocalManager() { }
        /// <summary>
        /// Built once during type initialisation, and Instance always returns this same object.
        /// </summary>
        private static readonly LocalManager instance = new LocalManager();
        public static LocalManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// cmd must be one of the listed codes; any other leaves b null, and the final call then
        /// throws NullReferenceException. The chosen model does the work, and its own HandleCMD
        /// decides the reply string. For example, 10003 creates an AccountModel, which runs
        /// CreateRole.
        /// </summary>
        public string HandleCMD(int cmd, BaseCommand data)
        {
        
            BaseModle b=null;
            switch (cmd)
            {
                case 20001:
                    b = new BaseModle();
                    break;
                case 10000:
                case 10003:
                case 9000:
                    b = new AccountModel();
                    break;
                case 60002:
                    b = new BaseModle();
                    break;
                case 15306:
                case 15307:
                case 15020:
                case 15010:
                case 15030:
                case 15062:
                    b = new GoodsModel();
                    break;
                case 15300://打赌
                    b = new BetModel();
                    break;
                case 15301:
                case 30002:
                case 15069:
                case 15130:
                    b = new GoodsModel();
                    break;
                case 15302:
                case 15304:
                case 30001:
                case 10060:
                    b = new BaseModle();
                    break;
                case 15303:
                    b = new SkillModel();
                    break;
                case 15305:
                case 30003:
                case 30004:
                case 30005:
                case 20004:
                case 12005:
                    b = new FlightModel();
                    break;
                case 15501:
                    b = new BaseModle();
                    break;
                case 15500:
                    b = new BaseModle();
                    break;
                case 15600:
                case 15601:
                case 15602:
                case 15603:
                case 15604:
                case 15605:
                case 15606:
                    b = new BaseModle();
                    break;
                case 15018:
                case 15019:
                    b = new ShopModel();
                    break;
                case 49002:
                case 49003:
                case 49004:
                case 49006:
                case 49007:
                    b = new BaseModle();
                    break;
                case 15607:
                case 15608:
                case 15609:
                    b = new TaskModel();
                    break;
                case 59002:
                case 61001:
                    b = new MailModel();
                    break;
                case 61000:
                    b = new DialyCheckModel();
                    break;
                case 59001:
                case 59003:
                case 59004:
                    b = new BaseModle();
                    break;
                case 30000:
                case 30007:
                    b = new PayMentModel();
                    break;
            }

            return b.HandleCMD(cmd, data);
        }

        public string GetPlayerInfo()
        {
            BaseModle modle = new BaseModle();
            // Serialises the whole player table record as a JSON string.
            return modle.M(TableName.player).ToJson();
        }

        public string GetPlayerEquipInfo()
        {
            BaseModle modle = new BaseModle();
            JsonData json = new JsonData();
            json[GoodsConst.Filed_location] = modle.C("ON_EQUIP");
            // Returns the goods rows whose location equals the ON_EQUIP setting, the same
            // selection OnLogin uses, as a JSON string.
            return modle.M(TableName.goods).where(json).select().ToJson();
        }

        public string GetPlayerAtt()
        {
            BaseModle modle = new BaseModle();
            return modle.M(TableName.player_attribute).ToJson();
        }

        public void MakeLocalMail(BrateLix.Scene.Mail.MailVO mailVo)
        {
            BaseModle modle = new BaseModle();
            // The mail id comes from GetAutoId before the row is built and is also written back
            // into mailVo, so the caller sees it.
            mailVo.id = modle.GetAutoId(TableName.mail);

            JsonData jsonMail = new JsonData();
            jsonMail[MailConst.Field_id] = mailVo.id;
            // The row is stored with player_id 0 and gottime 0; every other value comes from
            // mailVo.
            jsonMail[MailConst.Field_player_id] = 0;
            jsonMail[MailConst.Field_type] = mailVo.type;
            jsonMail[MailConst.Field_title] = mailVo.title;
            jsonMail[MailConst.Field_content] = mailVo.content;
            jsonMail[MailConst.Field_award] = mailVo.award;
            jsonMail[MailConst.Field_state] = mailVo.state;
            jsonMail[MailConst.Field_sendtime] = mailVo.sendtime;
            jsonMail[MailConst.Field_gottime] = 0;

            // Adds the row to the mail table, then saves that table in a separate call.
            modle.M(TableName.mail).add(jsonMail);
            modle.M(TableName.mail).save(); 

        }


        public void UpdatePlayer(string field, string value)
        {
            BaseModle modle = new BaseModle();
            // LitJson's JsonData implements IDictionary, so Contains checks for an existing key.
            // An unknown field name is ignored and nothing is saved. A known field receives the
            // value as a string, whatever its earlier type, and the player table is then saved.
            if (((IDictionary)modle.PLAYER_INFO).Contains(field))
            {
                modle.PLAYER_INFO[field] = value;
                modle.M(TableName.player).save();
            }
        }

      
    }
}
