/*
 * Holds an OAuth token response and decides when the token should be renewed. The lower-case
 * properties match the access_token, token_type, expires_in and refresh_token fields of a token
 * response. Expiry is counted from when this object was constructed, not from when the server
 * issued the token.
 */
using System;

namespace TelriTor.Common.Connectivity.OAuth
{
   public class TokenResponse
   {
       private string mAccessToken;
       private string mTokenType;
       private string mExpiresIn;
       private string mRefreshToken;

       /// <summary>
       /// Set in the constructor and never changed afterwards, so expires_in is counted from that
       /// moment.
       /// </summary>
       private DateTime _expTimeStamp = DateTime.Now;
       private int _renewIfLessThanInSec = 180;

       public TokenResponse()
       {
           _expTimeStamp = DateTime.Now;
       }

      

       public string access_token
       {
           get { return mAccessToken; }
           set { mAccessToken = value; }
       }
       public string token_type
       {
           set { mTokenType = value; }
           get { return mTokenType; }

       }
       public string expires_in
       {
           set { mExpiresIn = value; }
           get { return mExpiresIn; }

       }
       public string refresh_token
       {
           set { mRefreshToken = value; }
           get { return mRefreshToken; }
       }


       /// <summary>
       /// Returns true when expires_in is missing, empty or not an integer, or when 180 seconds or
       /// fewer remain. Example: with expires_in 3600, at 3500 seconds after construction 100
       /// seconds are left, so true; at 1000 seconds 2600 are left, so false.
       /// </summary>
       public bool ShouldRenewToken()
       {
           if (!string.IsNullOrEmpty(expires_in))
           {
               var seconds = 0;
               if (!int.TryParse(expires_in, out seconds))
               {
                   return true; //can not compare, so we should do other way
               }

               double tokenSecLeft = (_expTimeStamp.AddSeconds(seconds) - DateTime.Now).TotalSeconds;
               if (tokenSecLeft > 0)
               {
                   if (tokenSecLeft > _renewIfLessThanInSec)
                   {
                       return false; //no need to renew
                   }
               }
               return true; //expired or about to expire
               
           }
           return true;
       }
   }
}
