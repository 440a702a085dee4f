/*
 * Copies the chosen ticket's enum position into itemIndex before base setup, e.g. TICKET_10 gives
 * 1.
 */
using UnityEngine;

public class TicketItem : BaseItem
{
    public TICKET_INDEX ticketIndex;

    protected override void OnStart()
    {
        itemIndex = (int)ticketIndex;

        base.OnStart();
    }

    public enum TICKET_INDEX
    { 
        TICKET_3,
        TICKET_10,
        TICKET_18
    }
}
