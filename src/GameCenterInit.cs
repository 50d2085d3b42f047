/*
 * Starts local-user authentication with the social service on Awake; its callback takes no action
 * either way.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour {

    void Awake () {
        Social.localUser.Authenticate( HandleAuthenticated );
    }

    void HandleAuthenticated ( bool success ) {
        if ( !success )
            return;
    }

}
