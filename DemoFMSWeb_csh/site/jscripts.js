// Client-side helpers of the FMStocks pages.

// SellStock.aspx: the order form goes to the server as it is.
function form_onsubmit() {
	return true;
}
